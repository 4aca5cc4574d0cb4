using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using LitJson;
using UnityEngine;

public class MJSDK : MonoBehaviour
{
    public static MJSDK instance;

    private AndroidJavaObject currentActivity;

    private ConsoleBuildSetting buildSetting;

    public Action On56aJsonComplete
    {
        get;
        set;
    }

    private void Awake()
    {
        DontDestroyOnLoad(this);
        instance = this;
        buildSetting = Resources.Load<ConsoleBuildSetting>("AndroidBuildSetting");
        //仅跟包一起使用
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
        Init();
    }

    public void Init()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            currentActivity.Call("MJ_initUmeng", buildSetting.m_UmengKey, buildSetting.m_AndroidChannel.ToString());
            currentActivity.Call("MJ_init56a", buildSetting.m_GameId, buildSetting.m_AppId);
            currentActivity.Call("MJ_initTT", buildSetting.m_TTKey, buildSetting.m_AndroidChannel.ToString(), buildSetting.m_AppName);
        }
    }

    IEnumerator Start()
    {
        if (PlayerPrefs.HasKey("TTRegister"))
            yield break;
        yield return new WaitForEndOfFrame();
        PlayerPrefs.SetInt("TTRegister", 1);
        instance.TTeventRegister(buildSetting.m_AppName);
    }

    void OnApplicationPause(bool isPause)
    {
        if (!isPause && Application.internetReachability != NetworkReachability.NotReachable)
        {
            Request56aJson();
        }
    }

    async void Request56aJson()
    {
        try
        {
            string type = "a";
#if UNITY_IOS
            type = "i";
#else
            type = "a";
#endif
            using HttpClient client = new HttpClient();
            string api = "http://config.example/capi/config?gameid=" + buildSetting.m_GameId + "&type=" + type;
            using HttpResponseMessage response = await client.GetAsync(api);
            string downLoadStr = await response.Content.ReadAsStringAsync();
            mjJsonData = JsonMapper.ToObject(downLoadStr);
            if ((int)mjJsonData["errno"] == 100)
            {
                mjJsonData = mjJsonData["info"];
                string jsonGame = mjJsonData["jsonGame"].ToString().Replace("\\n", "").Replace("&quot;", "\"");
                mjJsonGame = JsonMapper.ToObject(jsonGame);
            } 
            On56aJsonComplete?.Invoke();
        }
        catch (Exception e)
        {
            Debug.Log(e);
            On56aJsonComplete?.Invoke();
        }
    }

    /// <summary>
    /// 发送56A数据
    /// </summary>
    /// <param name="msg1"></param>
    /// <param name="msg2"></param>
    public void Send56aEvent(string msg1, string msg2)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            currentActivity.Call("MJ_send56aEvent", msg1, msg2);
        }
        else if (Application.platform != RuntimePlatform.IPhonePlayer)
            Debug.Log("发送56aEvent!Id:" + msg1 + ",param:" + msg2);
    }

    public void Send56aEvent(string eveId, params KeyValuePair<string, int>[] paramValuePair)
    {
        StringBuilder postString = new StringBuilder();
        foreach (KeyValuePair<string, int> item in paramValuePair)
        {
            postString.Append(string.Format("&{0}={1}", item.Key, item.Value));
        }
        Send56aEvent(eveId, postString.ToString());
    }

    /// <summary>
    /// 获得接口数据
    /// </summary>
    /// <param name="key"></param>
    public string getJsonInfo(string key)
    {
        if (((IDictionary)mjJsonData).Contains(key))
            return mjJsonData[key].ToString();
        return "0";
    }

    public string getJsonGame(string key, string szDefault = "")
    {
        if (((IDictionary)mjJsonGame).Contains(key))
            return mjJsonGame[key].ToString();
        return szDefault;
    }

    /// <summary>
    /// TT事件注册
    /// </summary>
    /// <param name="value"></param>
    public void TTeventRegister(string value)
	{
		if (Application.platform == RuntimePlatform.Android)
        {
			currentActivity.Call("MJ_TTeventRegister", value);
		}
	}

	/// <summary>
	/// TT事件内购
	/// </summary>
	/// <param name="type"></param>
	/// <param name="name"></param>
	/// <param name="ID"></param>
	/// <param name="number"></param>
	/// <param name="amount"></param>
	public void TTeventPurchase(string type, string name, string ID, int number, long amount)
	{
		if (Application.platform == RuntimePlatform.Android)
        {
			currentActivity.Call("MJ_TTeventPurchase", type, name, ID, number, amount);
		}
	}

	/// <summary>
	/// TT事件等级
	/// </summary>
	/// <param name="level">Level.</param>
	public void TTeventUpdateLevel(int level)
	{
		if (Application.platform == RuntimePlatform.Android)
        {
			currentActivity.Call("MJ_TTeventUpdateLevel", level);
		}
	}

	/// <summary>
	/// TT事件自定义
	/// </summary>
	/// <param name="strEvent">事件名称.</param>
	/// <param name="param">标记.</param>
	/// <param name="value">Value.</param>
	public void TTevent(string strEvent, string param, string value)
	{
		if (Application.platform == RuntimePlatform.Android)
        {
			currentActivity.Call("MJ_TTevent", strEvent, param, value);
		}
	}

    System.Action shareCompleteCallback;
    public void share(Action complete, string imgPath)
    {
        shareCompleteCallback = complete;
        if (Application.platform == RuntimePlatform.Android)
        {
            currentActivity.Call("MJ_toolShare", imgPath,gameObject.name, "ShareCompleteCallback");
        }
    }
    public void ShareCompleteCallback(string msg)
    {
        Debug.Log("MJ_Unity ShareCompleteCallback");
        shareCompleteCallback?.Invoke();
    }

    System.Action appraiseCompleteCallback;
    public void appraise(Action complete)
    {
        appraiseCompleteCallback = complete;
        if (Application.platform == RuntimePlatform.Android)
        {
            string Package_Name = "com.taptap";
            string Rate_Link = "rate_url_taptap";
            switch (buildSetting.m_AndroidChannel)
            {
                case AndroidChannel.Android:
                case AndroidChannel.TapTap:
                    Package_Name = "com.taptap";
                    Rate_Link = "rate_url_taptap";
                    break;
                case AndroidChannel.HaoKanYouXi:
                case AndroidChannel.HaoKanYouXiNew:
                    Package_Name = "com.xmcy.hykb";
                    Rate_Link = "rate_url_haoyou";
                    break;
            }

            currentActivity.Call("MJ_toolAppraise", Package_Name, getJsonInfo(Rate_Link), gameObject.name, "AppraiseCompleteCallback");
        }
    }
    public void AppraiseCompleteCallback(string msg)
    {
        Debug.Log("MJ_Unity AppraiseCompleteCallback");
        appraiseCompleteCallback?.Invoke();
    }

    public float getBottomHeight()
    {
        return 0;
    }

    //静态方法
    //弹出Toast
    public static void ShowAndroidToast(string msg)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            Debug.Log(msg);
            return;
        }
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");

        AndroidJavaRunnable showToastAction = delegate () {
            AndroidJavaObject toast = toastClass.CallStatic<AndroidJavaObject>("makeText", currentActivity, msg, toastClass.GetStatic<int>("LENGTH_LONG"));
            toast.Call("show");

        };
        currentActivity.Call("runOnUiThread", showToastAction);
    }

    JsonData mjJsonData = new JsonData();
    JsonData mjJsonGame = new JsonData();
}
