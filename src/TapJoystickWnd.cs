/*
 * Shows the tap joystick hint: each show clears ShowTapJoy, saves and hides the banner, and
 * btn_next appears only after 3.5 seconds counted down in Update.
 */
using UnityEngine;
using UnityEngine.UI;

class TapJoystickWnd : GuiScreen
{
    private GameObject _btnNext;

    private float _hideTimer;

    protected override void OnStart()
    {
        base.OnStart();
        _btnNext = GetChild<Button>("btn_next").gameObject;
    }

    protected override void OnShow()
    {
        base.OnShow();
        _hideTimer = 3.5f;
        _btnNext.SetActive(false);
        DataStorage.Player.ShowTapJoy = false;
        Saver.DoSave();

        AdsManager.HideBanner();
    }

    void Update()
    {
        _hideTimer -= Time.deltaTime;
        _btnNext.SetActive(_hideTimer < 0);
    }
}
