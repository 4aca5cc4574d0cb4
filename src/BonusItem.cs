/*
 * Shows a timed bonus icon whose fill drains from full to empty. Take starts the countdown, and
 * the owner calls DoUpdate each frame until it returns true.
 */
using UnityEngine;
using UnityEngine.UI;


class BonusItem : ExtMonoBeh
{
    private Image _bkg;
    private Image _progress;

    private float _timer;
    private float _duration;

    void Awake()
    {
        _bkg = GetChild<Image>("ico_bkg");
        _progress = GetChild<Image>("pb");
    }

    public void Setup(BonusType bonus)
    {
        // Nitro and Break leave both sprites unchanged.
        if(bonus == BonusType.Nitro || bonus == BonusType.Break) return;
        _bkg.sprite = ResStorage.GetSprite("icons/boost/buster" + bonus + "_2");
        _progress.sprite = ResStorage.GetSprite("icons/boost/buster" + bonus + "_1");
    }

    public void Take(float duration)
    {
        Visible = true;
        _duration = duration;
        _timer = _duration;
        _progress.fillAmount = 1f;
    }

    public bool DoUpdate(float dt)
    {
        _timer -= dt;
        if(_timer > 0)
        {
            // Remaining fraction: 3 seconds left of 6 gives a fill of 0.5.
            _progress.fillAmount = _timer / _duration;
        }
        else
        {
            _progress.fillAmount = 0;
        }
        // True only once the timer drops below zero, so landing exactly on zero still reports
        // false for that frame.
        return (_timer < 0);
    }
}
