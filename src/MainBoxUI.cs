/*
 * Shows the boss-box diamond reward and pays it out: the claim button pays the stored amount once,
 * and the ad button pays five times it after a rewarded ad. Both routes end in OnFinishAds, which
 * returns to the main panel, animates the diamonds in and zeroes the stored box; its Messenger
 * subscription lives only between OnShown and OnHide.
 */
using FairyGUI;
using UnityEngine;

public class MainBoxUI : BasePanel
{
    /// <summary>
    /// Multiplier for the stored box amount at payout; each button sets it before OnFinishAds can
    /// run, 1 for a plain claim and 5 for the ad route.
    /// </summary>
    public int beisu;
    public MainBoxUI(string packageName, UIPanelType uiPanelType, UIManager uiManager) : base(packageName, uiPanelType, uiManager)
    {
    }

    protected override void OnInitPanel()
    {
        contentPane.GetChild("btn_get").onClick.Add(() =>
        {
            beisu = 1;       
            // The claim may first show a fullscreen ad, once game_Time reaches the threshold; the
            // timer is then reset so the next one waits a full interval.
            if (InputManager.Instance.game_Time >= DataManager.SHOW_FULL_ADS_TIME)
            {
                InputManager.Instance.game_Time = 0;
                AdsManager.Instance.UI_ShowFullscreenVideo();
            }
            OnFinishAds();
        });
        contentPane.GetChild("btn_ads").onClick.Add(() =>
        {
            beisu = 5;
            AdsManager.Instance.GameShowReward(
                      DataEvents.Data_boss_box_diamond);
        });
    }
    protected override void OnShown()
    {
        Messenger.AddListener(DataEvents.Data_boss_box_diamond, OnFinishAds);
        OnScaleShow();
        contentPane.GetChild("txt_diamond").text = "x"+PlayerPrefs.GetInt(DataEvents.Data_boss_box_diamond);

        AdsManager.Instance.UI_ShowBanner();
    }
    private void OnFinishAds()
    {
        ToOtherPanel(UIPanelType.MainUI);
        // The amount is read before the key is zeroed; with 20 stored and beisu 5, 100 diamonds
        // fly in and the box then holds 0.
        MainPanel.Instance.AddDiamondAnim(PlayerPrefs.GetInt(DataEvents.Data_boss_box_diamond)* beisu);
        PlayerPrefs.SetInt(DataEvents.Data_boss_box_diamond, 0);
    }
    protected override void OnHide()
    {
        if (Messenger.eventTable.ContainsKey(DataEvents.Data_boss_box_diamond))
        {
            Messenger.RemoveListener(DataEvents.Data_boss_box_diamond, OnFinishAds);
        }
        AdsManager.Instance.UI_HideBanner();
    }
}
