using FairyGUI;
using UnityEngine;

/// <summary>
/// A panel is a window whose content is the Main component of its own package.
/// </summary>
public class BasePanel : Window
{
    protected UIManager uiManager;
    public UIPanelType uiPanelType;

    public BasePanel(string packageName, UIPanelType uiPanelType, UIManager uiManager)
    {
        this.uiManager = uiManager;
        this.uiPanelType = uiPanelType;
        UIPackage.AddPackage("UI/" + packageName);
        contentPane = UIPackage.CreateObject(packageName, "Main").asCom;
    }

    /// <summary>
    /// The window calls this once, on its first Show.
    /// </summary>
    protected override void OnInit()
    {
        OnInitPanel();
    }

    protected virtual void OnInitPanel()
    {
    }

    public void ToOtherPanel(UIPanelType uiPanelType)
    {
        Hide();
        uiManager.UIPanelDict[uiPanelType].Show();
    }

    public void ToCloseUI()
    {
        Hide();
    }

    /// <summary>
    /// 界面弹出动画
    /// </summary>
    public void OnScaleShow()
    {
        contentPane.scale = Vector2.one * 0.8f;
        contentPane.TweenScale(Vector2.one, 0.2f);
    }

    /// <summary>
    /// Tip box on GRoot; it removes itself when its transition ends.
    /// </summary>
    public void OnSendTipBoxUI(string text)
    {
        GComponent tipBox = UIPackage.CreateObject("TipBoxUI", "Main").asCom;
        tipBox.GetChild("title").text = text;
        GRoot.inst.AddChild(tipBox);
    }
}
