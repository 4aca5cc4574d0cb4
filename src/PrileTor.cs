/*
 * Wraps an Android ad plugin behind a persistent singleton. Awake loads build settings from
 * Resources, records the first launch date, may open a splash, registers the plugin, then waits
 * for a network connection before asking for remote configs. A handler subscribed in Awake
 * initialises each enabled ad zone when config refresh succeeds. Show calls store one pending
 * completion callback and one skip callback; the complete, skip and display-error handlers run
 * them once and clear them. In the editor, plugin calls are skipped, and the availability checks
 * and show methods report success instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrileTor : MonoBehaviour
{
    /// <summary>
    /// Loaded in Awake; Awake, Init and ShowAndroidSplash read its flags, key, placements and
    /// activity class name, so Awake must run before them.
    /// </summary>
    private ConsoleBuildSetting buildSetting;
    /// <summary>
    /// PlayerPrefs key for the yy-MM-dd date of the first launch; on that day the splash is not
    /// shown and interstitials are skipped.
    /// </summary>
    private const string PREF_FIRST_DATE = "first_date";
    /// <summary>
    /// Video zone names tried in order when ShowVideo or IsVideoAvaliable get an empty zone name;
    /// Awake replaces this initial single entry with the build setting's list.
    /// </summary>
    private List<string> videoPlacements = new List<string> { "视频" };
    /// <summary>
    /// Today's date as yy-MM-dd, captured once in Awake, so a session that runs past midnight keeps
    /// comparing with the earlier day.
    /// </summary>
    private string nowDayStr = string.Empty;
    /// <summary>
    /// Set in Awake to the most recently woken instance.
    /// </summary>
    public static PrileTor instance;
    /// <summary>
    /// Callbacks for the ad being shown now; a new show call overwrites them, and the complete,
    /// skip and display-error handlers clear them after running.
    /// </summary>
    private Action adCompleteCallback, adSkippedCallback;

    /// <summary>
    /// RefreshRemoteConfigs casts these values to int and sends them to the plugin, so changing a
    /// number changes what the plugin receives.
    /// </summary>
    public enum ZYAGAdZoneType
    {
        Banner = 1,
        Interstitial = 2,
        Video = 3,
        Splash = 4,
        Native = 5,
    }

    void Awake()
    {
        // Keeps this object, and the callbacks stored on it, alive across scene loads.
        DontDestroyOnLoad(this);
        instance = this;
        // The asset must exist under a Resources folder, because the lines that follow dereference
        // it.
        buildSetting = Resources.Load<ConsoleBuildSetting>("AndroidBuildSetting");
        videoPlacements = buildSetting.videoPlacements;
        nowDayStr = DateTime.Now.ToString("yy-MM-dd");
        // Only the first launch writes the date, so every later launch compares against that same
        // value.
        if (!PlayerPrefs.HasKey(PREF_FIRST_DATE))
        {
            PlayerPrefs.SetString(PREF_FIRST_DATE, nowDayStr);
        }
        // The splash opens at launch only after the first-launch day, for users who have not
        // purchased and are flagged as video-less users.
        if (buildSetting.IsSplash && !string.Equals(PlayerPrefs.GetString(PREF_FIRST_DATE), nowDayStr) && !IsPurchaseUser && IsVideoLessUser)
        {
            instance.ShowAndroidSplash();
        }

        // Subscribed before Init and before the refresh request so that a success reported later
        // reaches it; it stays subscribed, so each successful refresh initialises every enabled
        // zone again.
        kRefreshRemoteConfigSucccessEvent += () =>
        {
            if (buildSetting.IsSplash && !string.Equals(PlayerPrefs.GetString(PREF_FIRST_DATE), nowDayStr) && !IsPurchaseUser && IsVideoLessUser)
            {
                instance.ShowIosSplash();
            }
            if (buildSetting.IsBanner)
            {
                instance.InitBanner();
            }
            if (buildSetting.IsInterstitial)
            {
                instance.InitInterstitial();
            }
            if (buildSetting.IsVideo)
            {
                // One video init call per configured placement name.
                foreach (var item in videoPlacements)
                {
                    instance.InitVideo(item);
                }
            }
            if (buildSetting.IsNative)
            {
                instance.InitNative();
            }
        };
        Init();
        // The coroutine keeps the refresh request from being sent while the device is offline.
        StartCoroutine(RefreshRemoteConfigCoroutine());
    }

    private IEnumerator RefreshRemoteConfigCoroutine()
    {
        // Polls reachability once a second until some network is reported.
        while (Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield return new WaitForSeconds(1);
        }

        // Requests configs for all five zone types in one call.
        RefreshRemoteConfigs(ZYAGAdZoneType.Banner, ZYAGAdZoneType.Interstitial, ZYAGAdZoneType.Video, ZYAGAdZoneType.Splash, ZYAGAdZoneType.Native);
    }

    /// <summary>
    /// Stored in PlayerPrefs as 1 or 0; a missing key reads as 0, so the default is false.
    /// </summary>
    public bool IsPurchaseUser
    {
        set
        {
            PlayerPrefs.SetInt("is_purchase_user", value ? 1 : 0);
        }

        get
        {
            return PlayerPrefs.GetInt("is_purchase_user") == 1;
        }
    }
    
    /// <summary>
    /// Uses the same storage scheme as IsPurchaseUser; in this class it gates only the two splash
    /// checks.
    /// </summary>
    public bool IsVideoLessUser
    {
        set
        {
            PlayerPrefs.SetInt("is_video_less_user", value ? 1 : 0);
        }

        get
        {
            return PlayerPrefs.GetInt("is_video_less_user") == 1;
        }
    }

    /// <summary>
    /// Registers the ad key and this object's name with the plugin, then sends the adapter class
    /// names as one comma-separated string; buildSetting must already be loaded.
    /// </summary>
    public void Init()
    {
        if (Application.isEditor)
        {
            return;
        }

        AndroidJavaClass plugin = new AndroidJavaClass("com.zongyi.priletor.unity.ZYAGU3D");
        string[] classes =
        {
                "com.zongyi.priletor.zyagtencent.ZYAGAdPlatformTencent",
                "com.zongyi.priletor.zyagcommonapi.ZYAGAdPlatformCommonApi",
                "com.zongyi.priletor.zyagtoutiao.ZYAGAdPlatformTouTiao",
                "com.zongyi.priletor.zyagtencent.ZYAGAdPlatformNativeTencent",
                "com.zongyi.priletor.zyagtoutiao.ZYAGAdPlatformVideoInterstitialTouTiao"
            };

        string zyAdKey = buildSetting.m_zyAdsKey;
        plugin.CallStatic("init", zyAdKey, this.name);
        plugin.CallStatic("registerClasses", string.Join(",", classes));
    }

    /// <summary>
    /// Converts each zone type to its int value and sends them comma-joined; for example, Banner
    /// and Video become the string "1,3", and no arguments gives an empty string.
    /// </summary>
    public void RefreshRemoteConfigs(params ZYAGAdZoneType[] zoneTypes)
    {
        if (Application.isEditor)
        {
            return;
        }

        AndroidJavaClass plugin = new AndroidJavaClass("com.zongyi.priletor.unity.ZYAGU3D");
        int[] zoneTypeArray = new int[zoneTypes.Length];
        for (int i = 0; i < zoneTypes.Length; i++)
        {
            zoneTypeArray[i] = (int)zoneTypes[i];
        }

        plugin.CallStatic("refreshRemoteConfigs", string.Join(",", zoneTypeArray));
    }

    /// <summary>
    /// These events are raised by the private handlers below, which use ?. so nothing happens when
    /// no one has subscribed.
    /// </summary>
    public delegate void RefreshRemoteConfigSucccess();
    public event RefreshRemoteConfigSucccess kRefreshRemoteConfigSucccessEvent;
    public delegate void RefreshRemoteConfigFailed(string errorMessage);
    public event RefreshRemoteConfigFailed kRefreshRemoteConfigFailedEvent;
    public delegate void AdCallback(string zoneName);
    public event AdCallback kAdDisplayEvent;
    public event AdCallback kAdDisplayErrorEvent;
    public event AdCallback kAdRequestEvent;
    public event AdCallback kAdCompleteEvent;
    public event AdCallback kAdSkippedEvent;
    public event AdCallback kAdReceivedEvent;
    public event AdCallback kAdFailToReceiveEvent;
    public event AdCallback kAdClickEvent;

    private void OnRefreshRemoteConfigSucccess()
    {
        kRefreshRemoteConfigSucccessEvent?.Invoke();
    }

    private void OnRefreshRemoteConfigFailed(string errorMessage)
    {
        kRefreshRemoteConfigFailedEvent?.Invoke(errorMessage);
    }

    private void OnAdDisplay(string zoneName)
    {
        kAdDisplayEvent?.Invoke(zoneName);
    }

    /// <summary>
    /// A video that fails to show ends as a skip: the skipped callback runs and restores the audio.
    /// </summary>
    private void onAdDisplayError(string zoneName)
    {
        kAdDisplayErrorEvent?.Invoke(zoneName);
        adSkippedCallback?.Invoke();
        // Both slots are cleared, so a later plugin callback cannot run this ad's actions a second
        // time.
        adCompleteCallback = null;
        adSkippedCallback = null;
    }

    private void OnAdRequest(string zoneName)
    {
        kAdRequestEvent?.Invoke(zoneName);
    }

    /// <summary>
    /// Raises the event, records the view through TaldaTo.instance.addVideoData before the caller's
    /// callback runs, then clears both slots.
    /// </summary>
    private void onAdComplete(string zoneName)
    {
        kAdCompleteEvent?.Invoke(zoneName);
        TaldaTo.instance.addVideoData();
        adCompleteCallback?.Invoke();
        adCompleteCallback = null;
        adSkippedCallback = null;
    }

    /// <summary>
    /// A skip runs only the skipped callback; the complete callback is discarded without running.
    /// </summary>
    private void onAdSkipped(string zoneName)
    {
        kAdSkippedEvent?.Invoke(zoneName);
        adSkippedCallback?.Invoke();
        adCompleteCallback = null;
        adSkippedCallback = null;
    }

    private void OnAdReceived(string zoneName)
    {
        kAdReceivedEvent?.Invoke(zoneName);
    }

    private void OnFailToReceiveAd(string zoneName)
    {
        kAdFailToReceiveEvent?.Invoke(zoneName);
    }

    private void OnAdClicked(string zoneName)
    {
        kAdClickEvent?.Invoke(zoneName);
    }

    #region Banner

    /// <summary>
    /// Each banner method builds a fresh plugin class handle and forwards the zone name; in the
    /// editor they return without calling the plugin, and show and hide only log.
    /// </summary>
    public void InitBanner(string zoneName = "banner")
    {
        if (Application.isEditor)
        {
            return;
        }

        AndroidJavaClass plugin = new AndroidJavaClass("com.zongyi.priletor.unity.ZYAGU3D");
        plugin.CallStatic("initBanner", zoneName);
    }

    public void ShowBanner(string zoneName = "banner")
    {
        if (Application.isEditor)
        {
            Debug.Log("显示banner");
            return;
        }

        AndroidJavaClass plugin = new AndroidJavaClass("com.zongyi.priletor.unity.ZYAGU3D");
        plugin.CallStatic("showBannner", zoneName);
    }

    public void HideBanner(string zoneName = "banner")
    {
        if (Application.isEditor)
        {
            Debug.Log("隐藏banner");
            return;
        }

        AndroidJavaClass plugin = new AndroidJavaClass("com.zongyi.priletor.unity.ZYAGU3D");
        plugin.CallStatic("hideBanner", zoneName);
    }

    public void SetBannerAutoRefresh(string zoneName, bool autoRefresh)
    {
        if (Application.isEditor)
        {
            return;
        }

        AndroidJavaClass plugin = new AndroidJavaClass("com.zongyi.priletor.unity.ZYAGU3D");
        plugin.CallStatic("setBannerAutoRefresh", zoneName, autoRefresh);
    }

    public void BannerManualRefresh(string zoneName = "banner")
    {
        if (Application.isEditor)
        {
            return;
        }

        AndroidJavaClass plugin = new AndroidJavaClass("com.zongyi.priletor.unity.ZYAGU3D");
        plugin.CallStatic("bannerManualRefresh", zoneName);
    }

    #endregion

    #region interstitial

    public void InitInterstitial(string zoneName = "插屏")
    {
        if (Application.isEditor)
        {
            return;
        }

        AndroidJavaClass plugin = new AndroidJavaClass("com.zongyi.priletor.unity.ZYAGU3D");
        plugin.CallStatic("initInterstitial", zoneName);
    }

    /// <summary>
    /// In the editor, for purchase users, or on the first-launch day, the complete callback runs at
    /// once with no plugin call; otherwise it waits for onAdComplete, or is dropped by onAdSkipped
    /// or onAdDisplayError.
    /// </summary>
    public void ShowInterstitial(Action complete = null, string zoneName = "插屏")
    {
        adCompleteCallback = complete;
        if (Application.isEditor || IsPurchaseUser || string.Equals(PlayerPrefs.GetString(PREF_FIRST_DATE), nowDayStr))
        {
            adCompleteCallback?.Invoke();
            adCompleteCallback = null;
            Debug.LogWarning("显示插屏！");
            return;
        }


        AndroidJavaClass plugin = new AndroidJavaClass("com.zongyi.priletor.unity.ZYAGU3D");
        plugin.CallStatic("showInterstitial", zoneName);
    }

    /// <summary>
    /// The editor always reports the zone as available; on a device the plugin gives the answer.
    /// </summary>
    public bool IsInterstitialAvaliable(string zoneName = "插屏")
    {
        if (Application.isEditor)
        {
            return true;
        }

        AndroidJavaClass plugin = new AndroidJavaClass("com.zongyi.priletor.unity.ZYAGU3D");
        return plugin.CallStatic<bool>("isInterstitialAvalible", zoneName);
    }

    #endregion

    #region Video

    public void InitVideo(string zoneName = "视频")
    {
        if (Application.isEditor)
        {
            return;
        }

        AndroidJavaClass plugin = new AndroidJavaClass("com.zongyi.priletor.unity.ZYAGU3D");
        plugin.CallStatic("initVideo", zoneName);
    }

    /// <summary>
    /// Mutes every AudioSource found, saving each one's previous state, and appends a restore step
    /// to both callbacks so sound returns whether the video completes, is skipped or fails to show.
    /// </summary>
    public void ShowVideo(Action complete = null, Action skipped = null, string zoneName = "")
    {
        adCompleteCallback = complete;
        adSkippedCallback = skipped;
        // FindObjectsOfType returns only active objects, so sources on inactive objects keep their
        // mute state.
        AudioSource[] allSource = GameObject.FindObjectsOfType<AudioSource>();
        List<bool> allMute = new List<bool>();
        foreach (var source in allSource)
        {
            allMute.Add(source.mute);
            source.mute = true;
        }

        // Restores each source by its index in the saved list; sources destroyed while the video
        // plays are skipped by the null check.
        Action restoreMute = () =>
        {
            for (int i = 0; i < allSource.Length; i++)
            {
                if (allSource[i] != null)
                    allSource[i].mute = allMute[i];
            }
        };
        // The restore step is appended after the caller's actions, so those run before sound
        // returns; += on a null delegate still yields the restore step alone.
        adCompleteCallback += restoreMute;
        adSkippedCallback += restoreMute;

        // In the editor the video counts as complete at once, which also unmutes.
        if (Application.isEditor)
        {
            adCompleteCallback?.Invoke();
            adCompleteCallback = null;
            adSkippedCallback = null;
            Debug.LogWarning("播放视频！");
            return;
        }

        // An empty zone name picks the first ready entry in videoPlacements; for example, with
        // placements A and B where only B is loaded, B is shown.
        if (string.IsNullOrEmpty(zoneName))
        {
            foreach (var item in videoPlacements)
            {
                if (IsVideoAvaliable(item))
                {
                    zoneName = item;
                    break;
                }
            }
            // No loaded zone: sound is restored and both callbacks are dropped without running, so
            // the caller gets neither completion nor skip.
            if (string.IsNullOrEmpty(zoneName))
            {
                restoreMute();
                adCompleteCallback = null;
                adSkippedCallback = null;
                return;
            }
        }

        AndroidJavaClass plugin = new AndroidJavaClass("com.zongyi.priletor.unity.ZYAGU3D");
        plugin.CallStatic("showVideo", zoneName);
    }

    /// <summary>
    /// With an empty zone name, this reports whether any placement is ready by calling itself with
    /// each name in order.
    /// </summary>
    public bool IsVideoAvaliable(string zoneName = "")
    {
        if (Application.isEditor)
        {
            return true;
        }
        if (string.IsNullOrEmpty(zoneName))
        {
            foreach (var item in videoPlacements)
            {
                if (IsVideoAvaliable(item))
                {
                    return true;
                }
            }
            return false;
        }
        AndroidJavaClass plugin = new AndroidJavaClass("com.zongyi.priletor.unity.ZYAGU3D");
        return plugin.CallStatic<bool>("isVideoAvalible", zoneName);
    }
    #endregion

    #region Native
    /// <summary>
    /// In the editor the native availability check returns true; on a device it returns false, and
    /// the getters always return null, so callers must handle null text and image URLs.
    /// </summary>
    public void InitNative(string zoneName = "原生")
    {
        if (Application.isEditor)
        {
            return;
        }
    }

    public bool IsNativeAvaliable(string zoneName)
    {
        if (Application.isEditor)
        {
            return true;
        }

        return false;
    }

    public string GetNativeImageUrl(string zoneName = "原生")
    {
        return null;
    }

    public string GetNativeTitle(string zoneName = "原生")
    {
        return null;
    }

    public string GetNativeDesc(string zoneName = "原生")
    {
        return null;
    }

    public void NativeReportClick(string zoneName = "原生")
    {
        if (Application.isEditor)
        {
            return;
        }
    }

    public void NativeReportDisplay(string zoneName = "原生")
    {
        if (Application.isEditor)
        {
            return;
        }
    }
    #endregion

    #region Splash

    /// <summary>
    /// On a device this returns without doing anything, even though the Awake success handler calls
    /// it when the splash condition holds.
    /// </summary>
    public void ShowIosSplash(string zoneName = "开屏")
    {
        if (Application.isEditor)
        {
            return;
        }
    }

    /// <summary>
    /// Passes the current Unity activity, the ad key and the main activity class named in
    /// buildSetting to the splash activity's static initActivity method.
    /// </summary>
    public void ShowAndroidSplash()
    {
        if (Application.isEditor)
        {
            return;
        }
        AndroidJavaClass unityActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityActivity = unityActivityClass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass psplashAdActivity = new AndroidJavaClass("com.dorvodor.adzone.SplashActivity");
        AndroidJavaClass mainActivity = new AndroidJavaClass(buildSetting.mainActivityClassName);

        psplashAdActivity.CallStatic("initActivity", unityActivity, buildSetting.m_zyAdsKey, mainActivity);
    }
    #endregion
}
