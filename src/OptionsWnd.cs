/*
 * Options screen. Music and sound each have an on and an off button, and UpdateStates shows only
 * the one that matches Options.Instance. The notification toggle mirrors NotifsOn. Each change
 * flips the stored option, saves it and calls OnShow to redraw. The two control images follow the
 * player's IsLeft flag. When the game's debug value is 1, toggle events are counted to grant test
 * rewards.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

class OptionsWnd : GuiScreen
{
    private Button _musicOn;
    private Button _musicOff;
    private Button _soundOn;
    private Button _soundOff;
    private ExToggle _notifs;
    private Text _lang;
    private Image _flag;
    private Image _hardcore;
    private Image _buttons;
    private InappButton _advOff;
    public int _count;

    protected override void OnStart()
    {
        base.OnStart();
        _musicOn = GetChild<Button>("music_on");
        _musicOff = GetChild<Button>("music_off");
        _soundOn = GetChild<Button>("sound_on");
        _soundOff = GetChild<Button>("sound_off");
        _notifs = GetChild<ExToggle>("notification");
        _lang = GetChild<Text>("txt_lang");
        _notifs.OnChange += OnNotifSwitch;
        _flag = GetChild<Image>("flag_en");
        _hardcore = GetChild<Image>("control_free");
        _buttons = GetChild<Image>("control_button");
        _advOff = GetChild<InappButton>("btn_add_remove");
        _count = 0;
    }

    private void OnNotifSwitch(ExToggle togle)
    {
        // Only a change from the stored value flips it and saves, so a toggle event that already
        // matches NotifsOn changes nothing.
        if (togle.IsOn != Options.Instance.NotifsOn)
        {
            Options.Instance.NotifsOn = !Options.Instance.NotifsOn;
            Saver.DoSave();
            OnShow();
        }

        if (Convert.ToInt32(MJSDK.instance.getJsonGame("debug", "0")) == 1)
        {
            _count = _count + 1;
            // Counts toggle events since OnStart. The fifth adds 10000 jems and the tenth adds 30
            // to TaldaTo_Video_Count; later events grant nothing, since only 5 and 10 match.
            if (_count == 5)
            {
                DataStorage.Player.AddJems(10000);
            }
            if (_count == 10)
            {
                int count = PlayerPrefs.GetInt("TaldaTo_Video_Count", 0);
                count = count + 30;
                PlayerPrefs.SetInt("TaldaTo_Video_Count", count);
            }
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        UpdateStates();
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "music_on" || btn == "music_off")
        {
            // This branch casts the current manager to MenuContext, so it needs the options screen
            // to be shown from the menu.
            Options.Instance.MusicOn = !Options.Instance.MusicOn;
            Saver.DoSave();
            OnShow();
            ((MenuContext)ScreenManager.CurManager).SwitchMusic(true);
        }
        else
        if (btn == "sound_on" || btn == "sound_off")
        {
            Options.Instance.SoundsOn = !Options.Instance.SoundsOn;
            Saver.DoSave();
            OnShow();
        }

       
        else
        {
            base.OnBtnClick(btn, action);
        }
    }

    public void UpdateStates()
    {
        _musicOn.gameObject.SetActive(Options.Instance.MusicOn);
        _musicOff.gameObject.SetActive(!Options.Instance.MusicOn);
        _soundOn.gameObject.SetActive(Options.Instance.SoundsOn);
        _soundOff.gameObject.SetActive(!Options.Instance.SoundsOn);
        _notifs.IsOn = Options.Instance.NotifsOn;
        _hardcore.gameObject.SetActive(DataStorage.Player.IsLeft);
        _buttons.gameObject.SetActive(!DataStorage.Player.IsLeft);
    }
}
