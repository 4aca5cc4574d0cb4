/*
 * Exposes advertising calls as static methods backed by one AdsManager component. Instance builds
 * it lazily on a new GameObject that survives scene loads, and calls Init once.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Collections;

class AdsManager:ExtMonoBeh{
    #region singleton
    static AdsManager _instance;
    static public AdsManager Instance{
        get{
            // The first access creates the object. DontDestroyOnLoad keeps it across the scene
            // switches done by InterimContext and LoadingContext, so later accesses reuse the same
            // component.
            if (_instance == null) {
                GameObject go =new GameObject ("AdsManager");
                DontDestroyOnLoad (go);
                _instance = go.AddComponent<AdsManager> ();
                _instance.Init ();
            }
            return _instance;
        }
    }
    #endregion

    bool _isVadLoaded;
    static public bool IsVadLoaded{
        get{
            return false;
        }
    }

	void Init()
	{
	}

    void Request()
    {
    }

    void RequestInter()
    {
    }

    IEnumerator AsyncRequestVideo()
    {
        yield return new WaitForSeconds (3.5f);
    }

    IEnumerator AsyncVideoReward()
    {
        yield return new WaitForSeconds (0.5f);
    }

    void RequestVideo()
    {
    }

    UnityAction _onGainVideoReward;
    void GainVideoReward()
    {
        // Runs on this component's GameObject; AsyncVideoReward waits half a second of scaled
        // time.
        StartCoroutine (AsyncVideoReward ());
    }

    static public void ShowBanner()
    {
    }

    static public void HideBanner()
    {
    }

    static public void ShowInter()
    {
    }

    static public void ShowVideo(UnityAction onGainVideoReward){
    }

    static public void TurnOff()
    {
    }
}
