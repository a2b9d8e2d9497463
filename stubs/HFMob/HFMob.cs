// Stand-in for the HF.Mob ad SDK: there is no ad service here. Every ad reports available and
// showing one is a log line; a rewarded video calls back with success at once. The static switch
// rewardedVideoAvailable (env HFMOB_REWARDED=0 sets it off at start) makes rewarded videos
// unavailable; rewardedVideoCompletes (env HFMOB_REWARDED=closed sets it off) makes them call back
// as closed early.
using System;
using System.Collections;
using UnityEngine;

namespace HF.Mob
{
    public static class HFMob
    {
        public static bool rewardedVideoAvailable = Environment.GetEnvironmentVariable("HFMOB_REWARDED") != "0";
        public static bool rewardedVideoCompletes = Environment.GetEnvironmentVariable("HFMOB_REWARDED") != "closed";

        public static void Init(Action onInitialized) => onInitialized?.Invoke();
        public static bool IsAdsServiceEnabled() => true;
        public static bool IsAnalyticsEnabled() => true;

        public static bool IsRewardedVdieoAdAvailable(int slot) => rewardedVideoAvailable;
        public static void ShowRewardedVideoAd(int slot, Action<bool> onComplete)
        {
            Debug.Log("ad: rewarded video " + slot);
            onComplete?.Invoke(rewardedVideoCompletes);
        }
        public static bool IsInterstitialAdAvailable() => true;
        public static void ShowInterstitialAd(Action onClosed) => Debug.Log("ad: interstitial");
        public static bool IsFullscreenVideoAdAvailable() => true;
        public static void ShowFullscreenVideoAd(Action onClosed) => Debug.Log("ad: fullscreen video");
        public static bool IsBannerAdAvailable() => true;
        public static void ShowBannerAd(bool top, Action onShown, Action onFailed) => Debug.Log("ad: banner shown");
        public static void HideBannerAd() => Debug.Log("ad: banner hidden");
        public static bool IsSplashAdAvailable() => true;
        public static void ShowSplashAd(Action onClosed, bool fullScreen) => Debug.Log("ad: splash");
        public static void TrackCustomEvent(string name, string data) => Debug.Log("analytics: " + name + (data == null ? "" : " " + data));
    }
}

namespace HF.Mob.Internal.Ads
{
    public class ConfigResponse { }

    public static class AdsServerConfig
    {
        /// <summary>No ad server here: answers with no config.</summary>
        public static IEnumerator CheckServerConfig(Action<ConfigResponse> onResponse)
        {
            onResponse?.Invoke(null);
            yield break;
        }
    }
}
