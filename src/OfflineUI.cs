/*
 * Offline-earnings popup: it shows the static total_gold and pays it to the main panel either
 * directly or, after a rewarded ad, tripled; both routes return to the main panel.
 */
using FairyGUI;
using System.Numerics;
using UnityEngine;

public class OfflineUI : BasePanel
{
    /// <summary>
    /// Read when the panel is shown and again at payout, so a change in between alters what is
    /// paid.
    /// </summary>
    public static BigInteger total_gold;
    public OfflineUI(string packageName, UIPanelType uiPanelType, UIManager uiManager) : base(packageName, uiPanelType, uiManager)
    {
    }

    protected override void OnInitPanel()
    {
        contentPane.GetChild("btn_get").onClick.Add(() =>
        {
            MainPanel.Instance.OnGetGold(total_gold);

            ToOtherPanel(UIPanelType.MainUI);
            OnSendTipBoxUI("成功领取");
            
        });
        // Subscribed once at init rather than each time the panel is shown.
        Messenger.AddListener(DataEvents.Event_ads_Offline, OnAdsFinish);
        contentPane.GetChild("btn_ads").onClick.Add(() =>
        {
            AdsManager.Instance.GameShowReward(DataEvents.Event_ads_Offline);
        });

    }

    private void OnAdsFinish()
    {
        // With 1200 offline gold, the ad route pays 3600.
        MainPanel.Instance.OnGetGold( total_gold*3);
        ToOtherPanel(UIPanelType.MainUI);
    }
    protected override void OnShown()
    {
        OnScaleShow();
        contentPane.GetChild("txt_gold").text =total_gold.ToString();
        Debug.Log("total_gold=" + total_gold);
        AdsManager.Instance.UI_ShowBanner();
    }
    protected override void OnHide()
    {
        AdsManager.Instance.UI_HideBanner();
    }
}
