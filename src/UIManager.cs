/*
 * Owns the UI panels, keyed by UIPanelType. The constructor loads three FairyGUI packages and
 * binds custom classes to their URLs. MainUIManager disposes any existing panels, creates eight
 * new ones and shows MainUI; GameUIManager only clears them. The class also opens a guide overlay
 * that points at a button, and keeps a stack of full-screen masks that block input.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using FairyGUI;
using Random = UnityEngine.Random;

public class UIManager 
{
    /// <summary>
    /// True after GameUIManager and false after MainUIManager.
    /// </summary>
    public bool IsGameUIManager;

    public List<GComponent> PanelMasks = new List<GComponent>();

    /// <summary>
    /// 存储面板的字典
    /// </summary>
    public Dictionary<UIPanelType, BasePanel> UIPanelDict;

    public UIPanelType currentGamePanel;

    public UIManager()
    {
        UIPanelDict = new Dictionary<UIPanelType, BasePanel>();
		// The extensions are registered before any CreateObject of those URLs, which the cast in
		// OnOpenGuide relies on.
		loadTipBoxUI();
		loadGuideLayer();
		loadMainMergeItem();
    }
	
	private void loadTipBoxUI()
	{
		UIPackage.AddPackage("UI/TipBoxUI");
		UIObjectFactory.SetPackageItemExtension("ui://TipBoxUI/Main", typeof(TipBoxUI));
	}
	
	private void loadGuideLayer()
	{
		UIPackage.AddPackage("UI/GuideLayerUI");
		UIObjectFactory.SetPackageItemExtension("ui://GuideLayerUI/Main", typeof(GuideLayerUI));
	}
	
	private void loadMainMergeItem()
	{
		UIPackage.AddPackage("UI/MainUI");
		UIObjectFactory.SetPackageItemExtension("ui://MainUI/merge_item", typeof(MainMergeItem));
	}
	
	/// <summary>
	/// Makes a full-screen overlay that follows the root's size. The button's rect is converted
	/// into overlay coordinates, the "window" child is sized to 80% of it and tweened to its corner
	/// over 0.5 s. For example, a 200×100 button gives a 160×80 window.
	/// </summary>
	public void OnOpenGuide(GButton guideBtn,bool ishave,GuidePos enumpos,string Data)
	{
		GuideLayerUI guideLayerUI=(GuideLayerUI)UIPackage.CreateObject("GuideLayerUI","Main");
		guideLayerUI.SetSize(GRoot.inst.width, GRoot.inst.height);
        guideLayerUI.AddRelation(GRoot.inst, RelationType.Size);
		GRoot.inst.AddChild(guideLayerUI);
		Rect rect=guideBtn.TransformRect(new Rect(0,0,guideBtn.width,guideBtn.height),guideLayerUI);
		GObject window=guideLayerUI.GetChild("window");
		window.size=new Vector2((int)rect.size.x,(int)rect.size.y) * 0.8f;
		window.TweenMove(new Vector2((int)rect.position.x,(int)rect.position.y), 0.5f);
		// Order 10 puts the guide above the masks, which use order 2.
		guideLayerUI.sortingOrder=10;
	}

    /// <summary>
    /// 清空UI集合，释放内存
    /// </summary>
    public void ClearDict()
    {
        // Each panel is disposed before Clear, which on its own would only drop the references.
        foreach (var uiPanel in UIPanelDict)
        {
            uiPanel.Value.Dispose();
        }
        
        UIPanelDict.Clear();
    }

    /// <summary>
    /// 打开主界面
    /// </summary>
    public void MainUIManager()
    {
        IsGameUIManager = false;
        if (UIPanelDict.Count != 0)
        {
            ClearDict();
        }

        // Dictionary.Add throws on a duplicate key, which is why the dictionary is cleared first.
        UIPanelDict.Add(UIPanelType.MainUI, new MainPanel("MainUI",UIPanelType.MainUI,this));
        UIPanelDict.Add(UIPanelType.SetUI, new SetPanel("SetUI",UIPanelType.SetUI,this));
        UIPanelDict.Add(UIPanelType.ShopUI, new ShopPanel("ShopUI",UIPanelType.ShopUI,this));
        UIPanelDict.Add(UIPanelType.AutoUI, new AutoUI("AutoUI",UIPanelType.AutoUI,this));
        UIPanelDict.Add(UIPanelType.RankUI, new RankUI("RankUI",UIPanelType.RankUI,this));
        UIPanelDict.Add(UIPanelType.OfflineUI, new OfflineUI("OfflineUI",UIPanelType.OfflineUI,this));
        UIPanelDict.Add(UIPanelType.MainBoxUI, new MainBoxUI("MainBoxUI",UIPanelType.MainBoxUI,this));
        UIPanelDict.Add(UIPanelType.UpgradeUI, new UpgradeUI("UpgradeUI",UIPanelType.UpgradeUI,this));
        
        UIPanelDict[UIPanelType.MainUI].Show();
    }

    /// <summary>
    /// 打开玩法UI
    /// </summary>
    public void GameUIManager()
    {
        IsGameUIManager = true;
        if (UIPanelDict.Count != 0)
        {
            ClearDict();
        }
    }

    /// <summary>
    /// 界面按紐遮罩
    /// </summary>
    /// <param name="isShow"></param>
    public void OnPanelMask(bool isShow)
    {
        // Masks form a stack: true pushes a new mask and false disposes the newest one. false on
        // an empty stack does nothing.
        if (isShow)
        {
            GComponent listPanel = UIPackage.CreateObject("Res_Common", "MaskPanel").asCom;
            listPanel.MakeFullScreen();
            listPanel.sortingOrder = 2;
            GRoot.inst.AddChild(listPanel);
            PanelMasks.Add(listPanel);
        }
        else
        {
            if (PanelMasks.Count>0)
            {
                PanelMasks[PanelMasks.Count - 1].Dispose();
                // Each mask is a separate object, so Remove takes out the entry that was just
                // disposed.
                PanelMasks.Remove(PanelMasks[PanelMasks.Count - 1]);
            }
        }
    }
}
