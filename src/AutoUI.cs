/*
 * Panel that starts auto-merge either by paying diamonds or after a rewarded ad. Both routes meet
 * in OnAutoMerge, which fires MergeManager's auto merge, goes back to MainUI and refreshes the
 * diamond label after 0.1 s. The diamond button closes this panel and opens the shop. OnShown
 * enables the speed button only if the balance covers the price and shows a banner ad, which
 * OnHide removes again.
 */
using FairyGUI;
using UnityEngine;
using Random = UnityEngine.Random;

public class AutoUI : BasePanel
{
    public AutoUI(string packageName, UIPanelType uiPanelType, UIManager uiManager) : base(packageName, uiPanelType, uiManager)
    {
    }

    protected override void OnInitPanel()
    {
        base.contentPane.GetChild("btn_diamond").onClick.Add(() =>
        {
            ToCloseUI();
            ToOtherPanel(UIPanelType.ShopUI);
        });

        // Concatenating with "" turns the integer price into the button's text.
        contentPane.GetChild("btn_speed").text = "" + DataManager.AUTO_BUY_DIAMOND;
        contentPane.GetChild("txt_time").text = DataManager.AUTO_MERGE_TIME.ToString() + "s";
        contentPane.GetChild("btn_back").onClick.Add(() =>
        {
            ToOtherPanel(UIPanelType.MainUI);
        });
        contentPane.GetChild("btn_speed").onClick.Add(() =>
        {
            // A new purchase is refused while an auto merge is already running, so diamonds cannot
            // be spent twice for one run.
            if (!MainPanel.Instance.isAutoMerge)
            {
                // The return of OnChangeDiamond(0) is used as the current balance here, in OnShown
                // and in OnUpdateMoney.
                if (DataManager.OnChangeDiamond(0) >= DataManager.AUTO_BUY_DIAMOND)
                {
                    // The price is charged through MainPanel as a negative amount before the merge
                    // starts.
                    MainPanel.Instance.OnGetDiamond(-DataManager.AUTO_BUY_DIAMOND);
                    OnAutoMerge(-DataManager.AUTO_BUY_DIAMOND);
                }
                else{Debug.Log("钻石不够");}
            }
            else{Debug.Log("自动合成中....");}

        });
        // GameShowReward is given this same event name, and OnAdsFinish runs when that event is
        // broadcast. This is how the ad route reaches OnAutoMerge.
        Messenger.AddListener(DataEvents.Event_ads_merge, OnAdsFinish);
        contentPane.GetChild("btn_ads").onClick.Add(() =>
        {
            AdsManager.Instance.GameShowReward(DataEvents.Event_ads_merge);
        });
    }

    private void OnAdsFinish()
    {
        OnAutoMerge(0);
    }

    private void OnAutoMerge(int diamond)
    {
        MergeManager.instance.OnAutoMergeFire();
        this.ToOtherPanel(UIPanelType.MainUI);
        OnUpdateMoney(0.1f);
    }

    protected override void OnShown()
    {
        // The enabled state is only set when the panel is shown, so the click handler still checks
        // the balance itself.
        contentPane.GetChild("btn_speed").enabled = DataManager.OnChangeDiamond(0) >= DataManager.AUTO_BUY_DIAMOND;
        OnUpdateMoney(0);
        OnScaleShow();
        OnTop();
        AdsManager.Instance.UI_ShowBanner();
    }

    protected override void OnHide()
    {
        AdsManager.Instance.UI_HideBanner();
    }

    /// <summary>
    /// Reads the balance after _time seconds. A zero delay is used when the panel is shown and 0.1
    /// s after a merge starts.
    /// </summary>
    public void OnUpdateMoney(float _time)
    {
        GTween.DelayedCall(_time).OnComplete(() =>
        {
            contentPane.GetChild("btn_diamond").asButton.title = DataManager.OnChangeDiamond(0).ToString();
        });
    }
    
    /// <summary>
    /// Hides the "top" child for 0.5 s each time the panel is shown.
    /// </summary>
    private void OnTop()
    {
        contentPane.GetChild("top").visible = false;
        GTween.DelayedCall(0.5f).OnComplete(() =>
        {
            contentPane.GetChild("top").visible = true;
        });
    }
    

    
}
