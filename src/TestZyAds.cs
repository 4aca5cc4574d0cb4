using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TestZyAds : MonoBehaviour
{
    List<string> testZyTypes = new List<string>();
    Action testAdAction;

    bool isShowTestAd;

    private void Awake()
    {
        DontDestroyOnLoad(this);
        testAdAction = () =>
        {
            string strAds = MJSDK.instance.getJsonInfo("TestZyAds");
#if UNITY_IOS
            if (strAds == "0")
#else
            if (strAds == "0" || PlayerPrefs.GetInt("hide_test_ad") == 1)
#endif
            {
                PlayerPrefs.SetInt("hide_test_ad", 1);
                Destroy(this);
            }
            else
            {
                PlayerPrefs.SetString("first_date", "test");
                testZyTypes = strAds.Split(',').ToList();
            }
        };
        MJSDK.instance.On56aJsonComplete += testAdAction;
    }

    private void OnDestroy()
    {
        MJSDK.instance.On56aJsonComplete -= testAdAction;
    }

    //测试，对立服务器开头指定类型广告
    private void OnGUI()
    {
        if (testZyTypes.Count == 0)
            return;

        var x = Screen.width / 2f - 200;
        int nIndex = 0;
        var kBtnstart = false;
        var interstitialbtnstart = false;
        var videobtnstart = false;
        var bannerbtnstart = false;
        var bannerHidebtnstart = false;
        var hideBtnStart = false;

        var hideBtn = new GUILayoutOption[] { GUILayout.Height(100) };
        GUILayout.BeginArea(new Rect(x + 400, 200, 200, 100));
        hideBtnStart = GUILayout.Button(isShowTestAd ? "隐藏测试按钮" : "显示测试按钮", hideBtn);
        GUILayout.EndArea();
        var btnOpt = new GUILayoutOption[] { GUILayout.Height(200) };
        if (testZyTypes.Contains("开屏") && isShowTestAd)
        {
            GUILayout.BeginArea(new Rect(x, 200 + 230 * nIndex, 400, 200));
            kBtnstart = GUILayout.Button("显示开屏", btnOpt);
            GUILayout.EndArea();
            nIndex++;
        }

        if (testZyTypes.Contains("插屏") && isShowTestAd)
        {
            GUILayout.BeginArea(new Rect(x, 200 + 230 * nIndex, 400, 200));
            interstitialbtnstart = GUILayout.Button("显示插屏", btnOpt);
            GUILayout.EndArea();
            nIndex++;
        }

        if (testZyTypes.Contains("视频") && isShowTestAd)
        {
            GUILayout.BeginArea(new Rect(x, 200 + 230 * nIndex, 400, 200));
            videobtnstart = GUILayout.Button("显示视频", btnOpt);
            GUILayout.EndArea();
            nIndex++;
        }

        if (testZyTypes.Contains("横幅") && isShowTestAd)
        {
            GUILayout.BeginArea(new Rect(x, 200 + 230 * nIndex, 400, 200));
            bannerbtnstart = GUILayout.Button("显示Banner", btnOpt);
            GUILayout.EndArea();
            nIndex++;
        }

        if (testZyTypes.Contains("横幅") && isShowTestAd)
        {
            GUILayout.BeginArea(new Rect(x, 200 + 230 * nIndex, 400, 200));
            bannerHidebtnstart = GUILayout.Button("隐藏Banner", btnOpt);
            GUILayout.EndArea();
            nIndex++;
        }

        if (kBtnstart)
        {
            PrileTor.instance.ShowAndroidSplash();
            PrileTor.instance.ShowIosSplash("开屏");
        }
        if (interstitialbtnstart)
        {
            var ispur = PrileTor.instance.IsPurchaseUser;
            PrileTor.instance.IsPurchaseUser = false;
            PrileTor.instance.ShowInterstitial(null, "插屏");
            PrileTor.instance.IsPurchaseUser = ispur;
        }
        if (videobtnstart)
        {
            PrileTor.instance.ShowVideo(null, null, "");
        }
        if (bannerbtnstart)
        {
            PrileTor.instance.ShowBanner("banner");
        }
        if (bannerHidebtnstart)
        {
            PrileTor.instance.HideBanner("banner");
        }
        if (hideBtnStart)
        {
            isShowTestAd = !isShowTestAd;
        }
    }
}
