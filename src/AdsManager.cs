/*
 * Wraps the HFMob SDK behind one scene-wide instance that starts the SDK in Awake, shows each ad
 * type only when the SDK reports it available, and tracks analytics events. A rewarded video runs
 * through GameShowReward, which stores an event name and shows the slot-0 video. On a successful
 * finish, that name is broadcast through Messenger, a persistent ad counter in PlayerPrefs goes up
 * by one, and the same name is tracked as an analytics event. When an ad is unavailable the call
 * only logs, except for the rewarded video, which also shows a tip through MainPanel.
 */
using UnityEngine;
using HF.Mob;
using HF.Mob.Internal.Ads;

/// <summary>
/// 广告管理类
/// </summary>
public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened instance.
    /// </summary>
    public static AdsManager Instance;

    /// <summary>
    /// Read by the completion callback after the video ends; UI_ShowRewardedVideo called directly
    /// reuses whatever name was stored last.
    /// </summary>
    string event_reward;
    private void Awake()
    {
        Instance = this;
        // OnFancyMobInitialized is passed as the init callback; it only logs a warning when the
        // ads service is off.
        HFMob.Init(OnFancyMobInitialized);
    }
    /// <summary>
    /// 游戏中直接使用
    /// </summary>
    /// <param name="event_str"></param>
    public void GameShowReward(string event_str)
    {
        // Must be stored before the show call, because OnRewardedVideoComplete reads it later.
        event_reward = event_str;
        UI_ShowRewardedVideo();
    }
    /// <summary>
    /// 显示激励视频广告
    /// </summary>
    public void UI_ShowRewardedVideo()
    {
        // Slot 0 is used for both the availability check and the show; an unavailable video needs
        // MainPanel.Instance set to show the tip.
        if (HFMob.IsRewardedVdieoAdAvailable(0))
        {
            HFMob.ShowRewardedVideoAd(0, OnRewardedVideoComplete);
        }
        else
        {
            Debug.Log("广告不可用");
            MainPanel.Instance.OnSendTipBoxUI("广告未加载");
        }
    }
    /// <summary>
    /// 显示插屏广告
    /// </summary>
    public void UI_ShowIntersitial()
    {
        if (HFMob.IsInterstitialAdAvailable())
        {
            HFMob.ShowInterstitialAd(null);
        }
        else
        {
            Debug.Log("广告不可用");
        }
    }
    /// <summary>
    /// 显示全屏视频广告
    /// </summary>
    public void UI_ShowFullscreenVideo()
    {
        if (HFMob.IsFullscreenVideoAdAvailable())
        {
            // The event is tracked when the show is requested, not when the ad finishes.
            Game_SendTestEvent("FullscreenVideo");
            HFMob.ShowFullscreenVideoAd(null);
        }
        else
        {
            Debug.Log("广告不可用");
        }
    }
    /// <summary>
    /// 显示横幅广告
    /// </summary>
    public void UI_ShowBanner()
    {
        if (HFMob.IsBannerAdAvailable())
        {
            Game_SendTestEvent("ShowBanner");
            HFMob.ShowBannerAd(true, null, null);
        }
        else
        {
            Debug.Log("广告不可用");
        }
    }
    /// <summary>
    /// 关闭横幅广告
    /// </summary>
    public void UI_HideBanner()
    {
        // Hiding uses the same availability check as showing, so HideBannerAd runs only while the
        // SDK reports a banner available.
        if (HFMob.IsBannerAdAvailable())
        {
            HFMob.HideBannerAd();
        }
        else
        {
            Debug.Log("广告不可用");
        }
    }
    /// <summary>
    /// 显示开屏广告
    /// </summary>
    public void UI_ShowSplash()
    {
        if (HFMob.IsSplashAdAvailable())
        {
            HFMob.ShowSplashAd(null, true);
        }
        else
        {
            Debug.Log("广告不可用");
        }
    }
    /// <summary>
    /// 上报统计事件
    /// </summary>
    public void UI_SendTestEvent()
    {
        // With analytics off, the event is dropped after a log line.
        if (HFMob.IsAnalyticsEnabled())
        {
            HFMob.TrackCustomEvent("test_event", null);
        }
        else
        {
            Debug.Log("统计不可用");
        }
    }
    /// <summary>
    /// 上报统计事件
    /// </summary>
    public void Game_SendTestEvent(string test_event)
    {
        if (HFMob.IsAnalyticsEnabled())
        {
            Debug.Log("<color=red>统计事件========0=============</color>" + test_event);
            HFMob.TrackCustomEvent(test_event, null);
        }
        else
        {
            Debug.Log("统计不可用=======");
        }
    }
    /// <summary>
    /// Same as the one-argument overload, but passes ent as the second TrackCustomEvent argument
    /// instead of null.
    /// </summary>
    public void Game_SendTestEvent(string test_event, string ent)
    {
        if (HFMob.IsAnalyticsEnabled())
        {
            Debug.Log("<color=red>统计事件=========1============</color>" + test_event);
            HFMob.TrackCustomEvent(test_event, ent);
        }
        else
        {
            Debug.Log("统计不可用=======");
        }
    }

    /// <summary>
    /// 激励视频完成事件
    /// </summary>
    private void OnRewardedVideoComplete(bool success)
    {
        Debug.Log("[激励]广告完成，领取奖励结果: " + success);
        // A video closed early or failed gives no reward, raises no count and tracks nothing.
        if (!success) return;
        Messenger.Broadcast(event_reward);
        // GetInt yields 0 for a missing key, so the first successful video stores 1.
        int FancyMobADs_number = PlayerPrefs.GetInt(DataEvents.Data_ads_number) + 1;
        PlayerPrefs.SetInt(DataEvents.Data_ads_number, FancyMobADs_number);

        Game_SendTestEvent(event_reward);
    }
    /// <summary>
    /// 检查服务器配置
    /// </summary>
    private void CheckServerConfig()
    {
        // The check runs as a coroutine on this component and hands its result to
        // OnServerConfigResponse.
        StartCoroutine(AdsServerConfig.CheckServerConfig(OnServerConfigResponse));
    }
    /// <summary>
    /// 服务器配置响应
    /// </summary>
    private void OnServerConfigResponse(ConfigResponse response)
    {
        if (response != null)
        {
            string json = JsonUtility.ToJson(response);
        }
    }
    /// <summary>
    /// Mob SDK初始化完成事件
    /// </summary>
    private void OnFancyMobInitialized()
    {
        // Only reports a disabled ads service; nothing else is set up here.
        if (!HFMob.IsAdsServiceEnabled())
        {
            Debug.LogWarning($"广告服务未开启");
            return;
        }
    }
}
