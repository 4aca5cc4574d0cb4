/*
 * Message box whose text and buttons are chosen by the show tag. Each show clears both callbacks
 * and hides all three buttons, then the tag enables one layout; an unknown tag shows no buttons.
 * Callers attach callbacks with SetCallbacks after the screen is shown. Ok and Yes close the box
 * and then run the ok callback; any other button gets the base handling and then the cancel
 * callback.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;

class MsgWnd : GuiScreen
{
	private Text _title;
	private Text _msg;
	private Text _txt_yes;
	private Text _txt_no;
	private Text _txt_ok;
	private GameObject _btnYes;
	private GameObject _btnNo;
	private GameObject _btnOk;
	private UnityAction _onOk;
	private UnityAction _onCancel;

	protected override void OnStart()
	{
		base.OnStart();

		_title = GetChild<Text>("txt_ribbon");
		_msg = GetChild<Text>("txt_desc");
		_btnYes = GetChild<Button>("btn_yes").gameObject;
		_btnNo = GetChild<Button>("btn_no").gameObject;
		_btnOk = GetChild<Button>("btn_ok").gameObject;
		_txt_yes = GetChild<Text>("txt_yes");
		_txt_no = GetChild<Text>("txt_no");
		_txt_ok = GetChild<Text>("txt_ok");
	}

	protected override void OnShow()
	{
		base.OnShow();
		_onOk = null;
		_onCancel = null;

		_btnYes.SetActive(false);
		_btnNo.SetActive(false);
		_btnOk.SetActive(false);

		// Opened by the levels screen's achievement button: GameData.Level selects LevelData,
		// whose Achiev picks the localized format and whose AchievVal fills it.
		if (ShowTag == "cur_achiev") {
			var lvl = GameData.LevelData;
			_msg.text = string.Format(Lang.Get("achiev_" + lvl.Achiev), lvl.AchievVal);
			_txt_ok.text = Lang.Get("_txt_ok");
			_btnOk.SetActive(true);
		} else if (ShowTag == "txt_speedup" || ShowTag == "txt_shop_askbuy" || ShowTag == "txt_shop_askupgrade") {
			_msg.text = Lang.Get(ShowTag);
			_txt_yes.text = Lang.Get("txt_yes");
			_txt_no.text = Lang.Get("txt_no");
			_btnYes.SetActive(true);
			_btnNo.SetActive(true);
		} else if (ShowTag == "txt_rrr_msg1") {
			_msg.text = Lang.Get(ShowTag);
			_txt_yes.text = Lang.Get("txt_rrr_ok1");
			_txt_no.text = Lang.Get("txt_rrr_close1");
			_btnYes.SetActive(true);
			_btnNo.SetActive(true);
		} else if (ShowTag == "txt_rrr_msg2") {
			_msg.text = Lang.Get(ShowTag);
			_txt_yes.text = Lang.Get("txt_rrr_ok2");
			_txt_no.text = Lang.Get("txt_rrr_close2");
			_btnYes.SetActive(true);
			_btnNo.SetActive(true);
		} else if (ShowTag == "txt_rrr_msg3") {
			_msg.text = Lang.Get(ShowTag);
			_txt_yes.text = Lang.Get("txt_rrr_ok3");
			_txt_no.text = Lang.Get("txt_rrr_close3");
			_btnYes.SetActive(true);
			_btnNo.SetActive(true);
		} else if (ShowTag == "txt_rrr_menutext") {
			_msg.text = Lang.Get(ShowTag);
			_txt_yes.text = Lang.Get("txt_rrr_go");
			_btnYes.SetActive(true);
		} else if (
		ShowTag == "txt_achieve_success" || ShowTag == "txt_video_no" ||
		ShowTag == "txt_subscribe_top1" || ShowTag == "txt_subscribe_top2" || ShowTag == "txt_subscribe_top3" || ShowTag == "txt_subscribe_top4" ||
		ShowTag == "txt_shop_buysuccess" || ShowTag == "txt_shop_buyfailed" || ShowTag == "txt_rrr_success" || ShowTag == "txt_rrr_success2") {
			// Information messages with only a Yes button, labelled with the shared yes text.
			_msg.text = Lang.Get(ShowTag);
			_txt_yes.text = Lang.Get("txt_yes");
			_btnYes.SetActive(true);
		}
	}

	protected override void OnBtnClick (string btn, ClickAction action)
	{
		if (btn == "btn_ok") {
			// Closing comes before the callback, which may itself switch screens, as the menu's
			// rate handler does.
			Manager.MoveScreenBack("");
			if (_onOk != null)
				_onOk();
		} else if (btn == "btn_yes") {
			Manager.MoveScreenBack("");
			if (_onOk != null)
				_onOk();
		}
		else {
			base.OnBtnClick(btn, action);
			if (_onCancel != null)
				_onCancel();
		}
	}

	public void SetCallbacks(UnityAction onOk, UnityAction onCancel)
	{
		_onOk = onOk;
		_onCancel = onCancel;
	}

	public void SetTitle(string strTitle)
	{
		_title.text = Lang.Get(strTitle);
	}
}
