/*
 * Transit scene. LoadScene stores the target, hides the banner, clears timers and opens interim.
 * Interim's start coroutine unloads unused assets, collects garbage, then loads the stored scene
 * asynchronously.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

class InterimContext : ScreenManager
{
    /// <summary>
    /// Static, so the name survives the switch into the interim scene.
    /// </summary>
    static string _scene;

    protected override void OnAwake ()
    {
        base.OnAwake ();
        // Redirects to the loading scene when no DataLoader instance exists.
        if (DataLoader.Instance == null)
        {
            SceneManager.LoadScene ("loading");
        }
    }

    protected override void OnStart ()
    {
        base.OnStart ();
        StartCoroutine (Load ());
    }

    IEnumerator Load ()
    {
        yield return new WaitForSeconds (0.1f);
        yield return Resources.UnloadUnusedAssets ();
        System.GC.Collect ();
        yield return new WaitForSeconds (0.2f);
        yield return SceneManager.LoadSceneAsync (_scene);
    }

    public static void LoadScene (string sceneName)
    {
        AdsManager.HideBanner ();
        _scene = sceneName;
        TimersManager.RemoveAll ();
        SceneManager.LoadScene ("interim");
    }
}
