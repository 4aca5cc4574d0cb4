/*
 * Blends five sky images placed six hours apart, 0 to 24. The static SetTime forwards to the most
 * recently awakened instance.
 */
using UnityEngine;
using UnityEngine.UI;

class SkyView : ExtMonoBeh
{
    private Color _full;
    private Color _fade;
    private readonly Image[] _sky = new Image[5];

    void Awake()
    {
        _instance = this;
        _sky[0] = this.GetChild<Image>("0");
        _sky[1] = this.GetChild<Image>("6");
        _sky[2] = this.GetChild<Image>("12");
        _sky[3] = this.GetChild<Image>("18");
        _sky[4] = this.GetChild<Image>("24");
        
        _full = Color.white;
        _fade = Color.white;
    }

    public void SetDaytime(float tm)
    {
        // Rounds to hundredths and then truncates to whole hours: 13.996 gives 1400/100, which is
        // 14, while 13.4 gives 13.
        int int_tm = Mathf.RoundToInt(tm * 100) / 100;

        // Exactly on a six-hour mark, only that one image shows, at full opacity.
        if (int_tm % 6 == 0)
        {
            for (int i = 0; i < _sky.Length; i++)
            {
                _sky[i].enabled = int_tm == i * 6;
                _sky[i].color = _full;
            }
            return;
        }

        int idx1 = (int_tm / 6);
        int idx2 = idx1 + 1;

        for (int i = 0; i < _sky.Length; i++)
        {
            _sky[i].enabled = i == idx1 || i == idx2;
            _sky[i].color = _full;
        }

        // Example: tm 9 gives idx1 1 and idx2 2, so image "12" is drawn at alpha 0.5 over image
        // "6".
        float fade = (tm - idx1 * 6) / 6;
        _fade.a = (fade);
        _sky[idx2].color = _fade;
    }

    private static SkyView _instance;
    public static void SetTime(float tm)
    {
        if (_instance != null)
        {
            _instance.SetDaytime(tm);
        }
    }
}
