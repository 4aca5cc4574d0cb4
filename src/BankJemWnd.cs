/*
 * Runs the gem shop screen, which has one rewarded-video offer and three paid gem packs.
 * ShowParams reads the "adv_jems" product and two PlayerPrefs counters, then puts the video offer
 * in one of three states: daily cap reached, ready, or cooling down with a countdown. It then
 * fills the pack labels from products "jems1" to "jems3". While cooling down it starts a coroutine
 * that calls ShowParams again a second later, so the countdown keeps redrawing itself. A
 * successful video and a finished purchase both call ShowParams again, so what the screen shows
 * follows the stored counters.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Stores;
using System.Collections.Generic;

class BankJemWnd : GuiScreen
{
    private Text _adrewards;
    private Text _adcount;
    private Image _adbonus;
    private Text _adbonustime;
    private Button _btnBuy0;
    private Image _btnBuy0Dis;
	/// <summary>
	/// Both arrays have three slots, and that length drives the OnStart and ShowParams loops; slot
	/// i is tied to children "txt_jem{i+1}" and "txt_buy_jem{i+1}" and to sku "jems{i+1}".
	/// </summary>
	private readonly Text[] _rewards = new Text[3]; 
    private readonly Text[] _buy = new Text[3];
    /// <summary>
    /// These three objects are hidden on Android and shown on every other platform each time
    /// ShowParams runs.
    /// </summary>
    public GameObject _item1;
    public GameObject _item2;
    public GameObject _item3;

    protected override void OnStart()
    {
        base.OnStart();

        _adrewards = GetChild<Text>("txt_coin0");
        _adcount = GetChild<Text>("txt_bonus_count0");
        _adbonus = GetChild<Image>("bonus0");
        _adbonustime = GetChild<Text>("txt_bonus_timer0");
        _btnBuy0 = GetChild<Button>("btn_buy0");
        _btnBuy0Dis = GetChild<Image>("btn_buy0_dis");

        // This must run before ShowParams, which writes into these widgets with no null checks.
        for (int i = 0; i < _rewards.Length; i++)
        {
            _rewards[i] = GetChild<Text>("txt_jem" + (i + 1));
            _buy[i] = GetChild<Text>("txt_buy_jem" + (i + 1));
        }
    }

    protected override void OnShow()
    {
        base.OnShow();

        ShowParams();
    }

    private void ShowParams()
    {
		bool hasBonusWait = false;

        // Without an "adv_jems" product the label shows "+2" and the daily cap is 0, so no video is
        // offered.
        InappProduct product = DataStorage.Inapps.FirstOrDefault(x => x.Sku == "adv_jems");
        _adrewards.text = product != null ? "+" + product.Value : "+2";

        // Today's count of watched videos; the success callback in OnBtnClick increments it.
        int watchedVideos = PlayerPrefs.GetInt("TaldaTo_Video_Jems_Today", 0);
        int maxVideos = product != null ? product.BuyValue : 0;
        // With a cap of 5 and 2 watched, the label reads "( 3 / 5 )".
        _adcount.text = "( " + (maxVideos - watchedVideos) + " / " + maxVideos + " )";

        int timestamp_ad = PlayerPrefs.GetInt("TaldaTo_Video_Jems_Times", 0);
        int timestamp = TaldaTo.instance.GetTimestamp();
        // The countdown below splits this into minutes and seconds, so it is treated as seconds
        // since the last rewarded video.
        int ad_diff = (timestamp - timestamp_ad);

        // The cap check comes first, so an exhausted daily count shows the disabled button even
        // when the cooldown has passed.
        if (maxVideos - watchedVideos <= 0)
        {
            _adbonus.gameObject.SetActive(false);
            _btnBuy0.gameObject.SetActive(false);
            _btnBuy0Dis.gameObject.SetActive(true);
        }
        else if (ad_diff > (int)DataStorage.ConstVal.TIMER_VIDEO_BANK)
        {
            _adbonus.gameObject.SetActive(false);
            _btnBuy0.gameObject.SetActive(true);
            _btnBuy0Dis.gameObject.SetActive(false);
        }
        else
        {
            _adbonus.gameObject.SetActive(true);
            _btnBuy0.gameObject.SetActive(false);
            _btnBuy0Dis.gameObject.SetActive(true);

            // With TIMER_VIDEO_BANK at 300 and ad_diff at 125, diff is 175, shown as "2 : 55"; a
            // second value under 10 gets a leading zero, so 7 becomes "07".
            int diff = (int)DataStorage.ConstVal.TIMER_VIDEO_BANK - ad_diff;
            int minute = diff / 60;
            int second = diff % 60;

            string ssecond = second < 10 ? "0" + second : "" + second;

            _adbonustime.text = minute + " : " + ssecond;

            hasBonusWait = true;
        }

        for (int i = 0; i < _rewards.Length; i++)
        {
            string sku = "jems" + (i + 1);
            
            // Products "jems1" to "jems3" must exist, because the result is dereferenced with no
            // null check.
            InappProduct inapp = DataStorage.Inapps.Find(x => x.Sku == sku);
            _rewards[i].text = "+" + inapp.Value;
            _buy[i].text = inapp.BuyValue + "￥";
        }

        if (Application.platform == RuntimePlatform.Android) {
            _item1.SetActive (false);
            _item2.SetActive (false);
            _item3.SetActive (false);
        } else {
            _item1.SetActive (true);
            _item2.SetActive (true);
            _item3.SetActive (true);
        }

        // Each redraw while waiting schedules one more redraw, which keeps a one-second tick going
        // until a non-waiting state is reached.
        if (hasBonusWait)
        {
            StartCoroutine(RefreshWaitWnd());
        }

    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if ("btn_back" == btn)
        {
            Manager.MoveScreenBack("");
        }
        else if ("btn_buy0" == btn)
        {
            // The same placement string is passed to both IsVideoAvaliable and ShowVideo.
            if (PrileTor.instance.IsVideoAvaliable("视频"))
            {
                Action cb_success = () =>
                {
                    InappProduct product = DataStorage.Inapps.Find(x => x.Sku == "adv_jems");
                
                    DataStorage.Player.AddJems(product.Value);
                    
                    int timestamp = TaldaTo.instance.GetTimestamp();
                    // Storing the current time here restarts the cooldown that ShowParams
                    // measures.
                    PlayerPrefs.SetInt("TaldaTo_Video_Jems_Times", timestamp);

                    int watchedVideos = PlayerPrefs.GetInt("TaldaTo_Video_Jems_Today", 0);

                    watchedVideos++;
                    PlayerPrefs.SetInt("TaldaTo_Video_Jems_Today", watchedVideos);

                    // The reward message gets "0,<gems>" as its parameter string, the same shape
                    // BankSubWnd uses.
                    Manager.SwitchScreen("message_reward " + 0 + "," + product.Value);
                    ShowParams();
                };

                // Skipping the video changes nothing, so neither the gem count nor the counters
                // move.
                Action cb_skip = () =>
                {

                };

                PrileTor.instance.ShowVideo(cb_success, cb_skip, "视频");
            }
            else
            {
                Manager.SwitchScreen("message txt_video_no");
            }
        }
        else if ("btn_buy1" == btn)
        {
            // Buttons btn_buy1 to btn_buy3 map to nType 1 to 3, which OnBuy turns into sku "jems1"
            // to "jems3".
            OnBuy(1);
        }
        else if ("btn_buy2" == btn)
        {
            OnBuy(2);
        }
        else if ("btn_buy3" == btn)
        {
            OnBuy(3);
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }

    /// <summary>
    /// Buys from the store only products whose BuyType is IAP; other buy types fall through with no
    /// effect. The verified purchase adds the gems.
    /// </summary>
    void OnBuy(int nType)
    {
        string sku = "jems" + nType;
        InappProduct product = DataStorage.Inapps.Find(x => x.Sku == sku);

        Debug.Log("type " + (int)product.BuyType);

        if (product.BuyType == ResType.IAP)
        {
            // The callback ignores the paid flag and only redraws the screen.
            DataLoader.Purchase(sku, paid => ShowParams());
        }

    }

    /// <summary>
    /// Waits one second, then redraws; ShowParams decides whether to schedule the next tick.
    /// </summary>
    private IEnumerator RefreshWaitWnd()
    {
        yield return new WaitForSeconds(1);
        ShowParams();
    }
}
