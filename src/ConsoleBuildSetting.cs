/*
 * Defines a ScriptableObject asset that holds one build's SDK keys, Android channel, ad-format
 * switches and video placement names. A newly created asset starts from the defaults given here.
 * The static Clone copies all of these fields from one asset onto another.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Editor asset; TaldaTo and MJSDK load it from Resources under the name "AndroidBuildSetting".
/// </summary>
[CreateAssetMenu(fileName = "ConsoleBuildSetting", menuName = "CreateConsoleBuildSetting")]
public class ConsoleBuildSetting : ScriptableObject
{
    public string m_GameId = "YOUR_GAME_ID";
    public string m_AppId = "YOUR_APP_ID";
    public string m_AppName = "lwzs";
    public string m_UmengKey = "YOUR_UMENG_KEY";
    /// <summary>
    /// MJSDK passes this channel's ToString() as the channel name to the Umeng and TT init calls,
    /// and appraise picks the store package from it. TaldaTo.rrrData returns 0 on Android for
    /// MiguMigu.
    /// </summary>
    public AndroidChannel m_AndroidChannel = AndroidChannel.Android;
    public string m_TTKey = "";

    public string m_zyAdsKey = "YOUR_ZY_ADS_KEY";

    //出现哪些widget
    public bool IsBanner;
    public bool IsInterstitial;
    public bool IsVideo = true;
    public bool IsSplash;
    public bool IsNative;

    //视频开启的类型
    public List<string> videoPlacements = new List<string>() { "视频"};

    //main 类
    public string mainActivityClassName = "com.pelretec.mjsdkplugin.MainActivity";

    //垮包数据
    public static void Clone(ConsoleBuildSetting oriData, ConsoleBuildSetting newData)
    {
        newData.m_GameId = oriData.m_GameId;
        newData.m_AppId = oriData.m_AppId;
        newData.m_AppName = oriData.m_AppName;
        newData.m_UmengKey = oriData.m_UmengKey;
        newData.m_AndroidChannel = oriData.m_AndroidChannel;
        newData.m_TTKey = oriData.m_TTKey;

        newData.m_zyAdsKey = oriData.m_zyAdsKey;
        newData.IsBanner = oriData.IsBanner;
        newData.IsInterstitial = oriData.IsInterstitial;
        newData.IsNative = oriData.IsNative;
        newData.IsSplash = oriData.IsSplash;
        newData.IsVideo = oriData.IsVideo;
        // Only the list reference is assigned, so both assets then share one list, and editing it
        // through either asset changes the other.
        newData.videoPlacements = oriData.videoPlacements;
        newData.mainActivityClassName = oriData.mainActivityClassName;
    }
}
