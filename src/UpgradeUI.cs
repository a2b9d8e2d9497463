/*
 * Previews an upgrade for the merge button held in MainPanel.Instance.at_upgrade_merge_btn: its
 * title is the current level, shown next to level + 1. The ad button requests the
 * Event_ads_upgrade reward and returns to the main panel. The back button returns and shows a
 * fullscreen video. Both reset InputManager.Instance.game_Time to zero.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using MoreMountains.NiceVibrations;

public class UpgradeUI : BasePanel
{

    private GButton btn_down = null;
    private GButton btn_up = null;
    private string at_tuoluo_level;
    public UpgradeUI(string packageName, UIPanelType uiPanelType, UIManager uiManager) : base(packageName, uiPanelType, uiManager)
    {

    }

    protected override void OnInitPanel()
    {

        ///临时设置测试
        contentPane.GetChild("btn_back").onClick.Add(delegate () {
            ToOtherPanel(UIPanelType.MainUI);
            AdsManager.Instance.UI_ShowFullscreenVideo();
            InputManager.Instance.game_Time = 0f;
        });
        contentPane.GetChild("btn_ads").onClick.Add(delegate () {
            InputManager.Instance.game_Time = 0f;
            AdsManager.Instance.GameShowReward(DataEvents.Event_ads_upgrade);//观看广告事件
            Debug.Log("pos = "+ MainPanel.Instance.at_upgrade_merge_btn.name + "  level="+ MainPanel.Instance.at_upgrade_merge_btn.title);
            ToOtherPanel(UIPanelType.MainUI);
        }) ;

        btn_down = contentPane.GetChild("btn_down").asButton;
        btn_up = contentPane.GetChild("btn_up").asButton;
    }
    protected override void OnShown()
    {
        at_tuoluo_level = MainPanel.Instance.at_upgrade_merge_btn.title;
        btn_down.icon = ResAddress.TL_icon + at_tuoluo_level;
        btn_down.title = at_tuoluo_level;
        btn_up.icon = ResAddress.TL_icon + (int.Parse(at_tuoluo_level) + 1);
        btn_up.title = ((int.Parse(at_tuoluo_level) + 1)).ToString();
        AdsManager.Instance.UI_ShowBanner();
    }
    protected override void OnHide()
    {
        AdsManager.Instance.UI_HideBanner();
    }
}
