/*
 * Menu scene controller. Without loaded storage, it records its own scene as the loading target
 * and opens loading. Otherwise it finds the Music child and plays it at start, quits on Escape,
 * and opens the screens queued in ReturnScreen.
 */
using UnityEngine;

class MenuContext : ScreenManager
{
    /// <summary>
    /// Semicolon-separated screen names. For example, "shop;settings" calls SwitchScreen for shop,
    /// then settings, on the next Update, and the field is then cleared.
    /// </summary>
    public static string ReturnScreen;
    AudioSource _gameMusic;

    protected override void OnAwake ()
    {
        base.OnAwake ();
        if (!DataStorage.IsLoaded)
        {
            // Makes loading return here once data is ready.
            LoadingContext.LoadScene = gameObject.scene.name;
            UnityEngine.SceneManagement.SceneManager.LoadScene ("loading");
        } else
        {
            _gameMusic = GetChild<AudioSource> ("Music");
        }
    }

    protected override void OnStart ()
    {
        base.OnStart ();
        // Without loaded storage the loading scene is on its way and there is no music to play.
        if (_gameMusic != null)
        {
            SwitchMusic (true);
        }
    }

    void Update ()
    {
        if (Input.GetKey (KeyCode.Escape))
        {
            Helper.Quit ();
        }
        if (!string.IsNullOrEmpty (ReturnScreen))
        {
            string[] scr = ReturnScreen.Split (new char[]{';'});
            for (int idx = 0; idx < scr.Length; ++idx)
            {
                SwitchScreen (scr [idx]);
            }
            ReturnScreen = "";
        }
    }


    #region sound
    /// <summary>
    /// Needs _gameMusic, which is found only when storage was loaded. With music off in options it
    /// only pauses; with music on, play=false pauses and play=true resumes or starts.
    /// </summary>
    public void SwitchMusic (bool play)
    {
        if (Options.Instance.MusicOn)
        {
            if (!play && _gameMusic.isPlaying)
            {
                _gameMusic.Pause ();
            }
            if (play)
            {
                if (_gameMusic.isPlaying)
                {
                    _gameMusic.UnPause ();
                } else
                {
                    _gameMusic.Play ();
                }
            }
        } else
        {
            if (_gameMusic.isPlaying)
            {
                _gameMusic.Pause ();
            }
        }
    }

    /// <summary>
    /// Reads the sound option on each call, so option changes apply immediately.
    /// </summary>
    public override bool IsSoundOn ()
    {
        return Options.Instance.SoundsOn;
    }
    #endregion
}
