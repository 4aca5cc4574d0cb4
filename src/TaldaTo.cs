/*
 * Keeps ad-pacing counters in PlayerPrefs, so they survive restarts, and gates splash, "rrr" and
 * interstitial ads with limits read from MJSDK's remote game JSON. Awake loads the build setting,
 * resets daily counters when the day number has changed, and starts a one-second timer.
 * Interstitial checks compare that timer and a call counter with remote values. A played video
 * resets both through addVideoData and videoTime. Day numbers count whole days since a fixed base
 * date.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TaldaTo : MonoBehaviour
{
    public static TaldaTo instance;
    ConsoleBuildSetting buildSetting;

    private void Awake()
    {
        //后台运行
        Application.runInBackground = true;
        DontDestroyOnLoad(this);
        instance = this;
        // Read only by rrrData's channel check. On Android, a missing asset makes that check
        // throw.
        buildSetting = Resources.Load<ConsoleBuildSetting>("AndroidBuildSetting");
        initData();
        StartCoroutine(UpdateTime());
    }

    //每秒更新
    IEnumerator UpdateTime()
    {
        // Each run waits one scaled-time second, adds one to the stored timer and starts a new
        // copy of itself. Only videoTime sets the timer back to 0.
        yield return new WaitForSeconds(1f);
        int nCount = PlayerPrefs.GetInt("TaldaTo_Interstitial_Time", 0);
        nCount++;
        PlayerPrefs.SetInt("TaldaTo_Interstitial_Time", nCount);
        StartCoroutine(UpdateTime());
    }

    //初始化
    void initData()
    {
        // Day number counted from 2020-01-01 in whole days, so the day changes at midnight.
        DateTime baseDateTime = Convert.ToDateTime("2020-01-01");
        int nToday = (int)(DateTime.Now - baseDateTime).TotalDays;
        Debug.Log("MJ_Unity nToday:" + nToday);
        if (PlayerPrefs.GetInt("TaldaTo_First_Day", 0) == 0)
            PlayerPrefs.SetInt("TaldaTo_First_Day", nToday);

        // The reset happens only here in Awake, so a session that runs past midnight keeps the
        // previous day's counts until the next launch.
        if (PlayerPrefs.GetInt("TaldaTo_Day", 0) != nToday)
        {
            PlayerPrefs.SetInt("TaldaTo_Day", nToday);
            PlayerPrefs.SetInt("TaldaTo_RRRDayCount", 0);
            PlayerPrefs.SetInt("TaldaTo_RRRSpace", 0);
            PlayerPrefs.SetInt("TaldaTo_SubscribeGold", 0);
            PlayerPrefs.SetInt("TaldaTo_Video_Coins_Today", 0);
            PlayerPrefs.SetInt("TaldaTo_Video_Jems_Today", 0);
        }
    }

    /// <summary>
    /// 开屏广告
    /// </summary>
    public bool splashData()
    {
        int nFirstDay = PlayerPrefs.GetInt("TaldaTo_First_Day", 0);
        Debug.Log("MJ_Unity nFirstDay:" + nFirstDay);
        int nNowDay = PlayerPrefs.GetInt("TaldaTo_Day", 0);
        Debug.Log("MJ_Unity nNowDay:" + nNowDay);
        int nSafeDay = PlayerPrefs.GetInt("TaldaTo_SplashDay", 1);
        Debug.Log("MJ_Unity nSafeDay:" + nSafeDay);
        int nGapDay = nNowDay - nFirstDay;

        Debug.Log("MJ_Unity nGapDay:" + nGapDay + " nSafeDay:" + nSafeDay);
        // Example: first day 1500 and stored day 1500 give a gap of 0, less than the default 1, so
        // no splash; on day 1501 the gap is 1 and it returns true. The stored day is the one from
        // the last Awake, not the live date.
        if (nGapDay >= nSafeDay)
            return true;
        return false;
    }

    //rrr数据
    public int rrrData()
    {
        // A non-numeric remote value makes Convert.ToInt32 throw FormatException.
        int rrr = Convert.ToInt32(MJSDK.instance.getJsonGame("rrr", "0"));
        if (Application.platform == RuntimePlatform.Android && instance.buildSetting.m_AndroidChannel == AndroidChannel.MiguMigu)
            return 0;

        // Once rrrDataSuccess stores 1, this always returns 0.
        if (PlayerPrefs.GetInt("TaldaTo_RRREnd", 0) == 1)
            return 0;

        int nCount = PlayerPrefs.GetInt("TaldaTo_RRRSpace", 0);
        int rrr_space = Convert.ToInt32(MJSDK.instance.getJsonGame("rrr_space", "1"));
        // Passes on every rrr_space-th count. With space 3, counts 0, 3 and 6 pass, and 1 and 2
        // return 0. A remote value of 0 throws DivideByZeroException.
        if (nCount % rrr_space != 0)
            return 0;

        int nDayCount = PlayerPrefs.GetInt("TaldaTo_RRRDayCount", 0);
        int rrr_count = Convert.ToInt32(MJSDK.instance.getJsonGame("rrr_count", "2"));
        if (nDayCount >= rrr_count)
            return 0;

		// rrrData itself changes no state; the space count moves only through rrrDataSpace and the
		// daily count only through rrrDataShow.
		return rrr;
	}

    //rrr加计数
    public void rrrDataSpace()
	{
        int nCount = PlayerPrefs.GetInt("TaldaTo_RRRSpace", 0);
        nCount++;
        PlayerPrefs.SetInt("TaldaTo_RRRSpace", nCount);
    }

    //rrr展示+1
    public void rrrDataShow()
	{
        int nCount = PlayerPrefs.GetInt("TaldaTo_RRRDayCount", 0);
        nCount++;
        PlayerPrefs.SetInt("TaldaTo_RRRDayCount", nCount);
    }

    //rrr成功
    public void rrrDataSuccess()
	{
        PlayerPrefs.SetInt("TaldaTo_RRREnd", 1);
    }

    /// <summary>
    /// 插屏展示
    /// </summary>
    public void interstitialShow()
    {
        // Unlike splashData, this recomputes today from the live clock.
        DateTime baseDateTime = Convert.ToDateTime("2020-01-01");
        // Counted as in initData, so on the first launch day no interstitial shows.
        int nToday = (int)(DateTime.Now - baseDateTime).TotalDays;
        if (PlayerPrefs.GetInt("TaldaTo_First_Day", 0) == nToday)
        {
            Debug.Log("MJ_Unity interstitialShow 1");
            return;
        }

        if (getPurchaseUser())
        {
            Debug.Log("MJ_Unity interstitialShow 4");
            return;
        }

        int nTime = PlayerPrefs.GetInt("TaldaTo_Interstitial_Time", 0);
        // With the default of 0, the time gate is always open.
        int interstitial_time = Convert.ToInt32(MJSDK.instance.getJsonGame("interstitial_time", "0"));
        // After interstitial_time seconds without a video, every interstitial_space-th call shows
        // an ad; with the default space of 0 (no remote config) none shows.
        if (nTime >= interstitial_time)
        {
            // The count rises on every call while the time gate is open. With space 3, calls 1 and
            // 2 log "2", and call 3 shows the interstitial.
            int nEndCount = PlayerPrefs.GetInt("TaldaTo_Interstitial_EndCount", 0);
            nEndCount++;
            PlayerPrefs.SetInt("TaldaTo_Interstitial_EndCount", nEndCount);
            int interstitial_space = Convert.ToInt32(MJSDK.instance.getJsonGame("interstitial_space", "0"));
            if (interstitial_space > 0 && nEndCount % interstitial_space == 0)
            {
                Debug.Log("MJ_Unity interstitialShow ok");
                PrileTor.instance.ShowInterstitial(null, "插屏");
                return;
            }
            Debug.Log("MJ_Unity interstitialShow 2");
            return;
        }

        Debug.Log("MJ_Unity interstitialShow 3");
        // While the time gate is closed, the counter restarts from 0, so counting begins again
        // once enough seconds pass.
        PlayerPrefs.SetInt("TaldaTo_Interstitial_EndCount", 0);
    }

    /// <summary>
    /// 增加视频数据
    /// </summary>
    public void addVideoData()
    {
        int nCount = PlayerPrefs.GetInt("TaldaTo_Video_Count", 0);
        nCount++;
        PlayerPrefs.SetInt("TaldaTo_Video_Count", nCount);
        instance.videoTime();
    }

    //播放视频表示开始计数推广渠道
    public void videoTime()
	{
        int nTimeStamp = GetTimestamp();
        // Seconds are measured from 1970 in local time, because DateTime.Now is not UTC.
        PlayerPrefs.SetInt("TaldaTo_Video_Times", nTimeStamp);
        PlayerPrefs.SetInt("TaldaTo_Interstitial_EndCount", 0);
        PlayerPrefs.SetInt("TaldaTo_Interstitial_Time", 0);
    }

    public void setPurchaseUser(int nValue)
    {
        PlayerPrefs.SetInt("TaldaTo_InAppPurchaser", nValue);
    }

    public bool getPurchaseUser()
    {
        // Only a stored 1 counts, so setPurchaseUser(2) reads back as false.
        return PlayerPrefs.GetInt("TaldaTo_InAppPurchaser", 0) == 1;
    }

    public int GetTimestamp()
	{
        return (int)Convert.ToInt64((DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds);
    }

    public int GetCountDouble(int nJichu, int nBeishu)
    {
        // Doubles the base nBeishu-1 times. For example (5, 3) gives 5*2*2 = 20, and nBeishu of 1
        // or less returns the base unchanged.
        int nCount = nJichu;
        for (int i = 0; i < nBeishu - 1; i++)
            nCount *= 2;
        return nCount;
    }
}
