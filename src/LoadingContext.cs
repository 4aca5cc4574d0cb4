/*
 * Each frame, checks whether DataLoader has finished. Once it has, it switches data mode for the
 * arcade or runner target, hides the banner and opens the scene named in LoadScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

class LoadingContext : ScreenManager
{
    /// <summary>
    /// Static target that MenuContext overwrites with its own scene name; defaults to menu.
    /// </summary>
    public static string LoadScene = "menu";

    [SerializeField] bool _isPublishBuild;
    public static bool IsPublishBuild;

    protected override void OnAwake ()
    {
        base.OnAwake ();
        IsPublishBuild = _isPublishBuild;
        // Publish builds cap the frame rate at 25; other builds at 300.
        Application.targetFrameRate = _isPublishBuild ? 25 : 300;
    }

    void Update ()
    {
        if (DataLoader.Instance.IsLoaded)
        {
            if (LoadScene == "arcade")
            {
                DataLoader.SwitchToArcade ();
            } else if (LoadScene == "runner")
            {
                DataLoader.SwitchToSurvive ();
            }
            if (AdsManager.Instance != null)
            {
                AdsManager.HideBanner ();
            }
            SceneManager.LoadScene (LoadScene);
        }
    }
}
