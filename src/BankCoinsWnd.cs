/*
 * Coin shop with one video offer and three gem-priced packs, each read from DataStorage.Inapps by
 * sku. ShowParams draws the video offer's reward, remaining daily count and cooldown, then the
 * packs' prices. While a cooldown runs, a coroutine calls ShowParams again after one second, which
 * repeats until the wait ends. A finished video or a pack purchase credits coins, shows the reward
 * message and redraws.
 */
using UnityEngine;
using System.Linq;
using System;
using UnityEngine.UI;

class BankCoinsWnd : GuiScreen
{
    private readonly Text[] _rewards = new Text[3];
    private readonly Text[] _buy = new Text[3];

    private Text _adrewards;
    private Text _adcount;
    private Image _adbonus;
    private Text _adbonustime;

    private Button _btnBuy0;
    private Image _btnBuy0Dis;

    protected override void OnStart()
    {
        base.OnStart();

        _adrewards = GetChild<Text>("txt_coin0");
        _adcount = GetChild<Text>("txt_bonus_count0");
        _adbonus = GetChild<Image>("bonus0");
        _adbonustime = GetChild<Text>("txt_bonus_timer0");
        _btnBuy0 = GetChild<Button>("btn_buy0");
        _btnBuy0Dis = GetChild<Image>("btn_buy0_dis");

        for (int i = 0; i < _rewards.Length; i++)
        {
            _rewards[i] = GetChild<Text>("txt_coin" + (i + 1));
            _buy[i] = GetChild<Text>("txt_buy" + (i + 1));
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        ShowParams();
    }

    private void ShowParams()
    {
        var hasBonusWait = false;
        var product = DataStorage.Inapps.FirstOrDefault(x => x.Sku == "adv_coins");
        // Without an adv_coins product the label falls back to +30.
        _adrewards.text = product != null ? "+" + product.Value : "+30";
        int nCurAdTimes = PlayerPrefs.GetInt("TaldaTo_Video_Coins_Today", 0);
        // BuyValue of the adv_coins product holds the daily video limit; without it none is offered.
        int nMaxAdTimes = product != null ? product.BuyValue : 0;
        // E.g. a limit of 5 with 2 watched today shows "( 3 / 5 )".
        _adcount.text = "( " + (nMaxAdTimes - nCurAdTimes) + " / " + nMaxAdTimes + " )";

        int nLastAdTimeStamp = PlayerPrefs.GetInt("TaldaTo_Video_Coins_Times", 0);
        // Seconds since the last rewarded video, using the timestamp stored in the video callback
        // below.
        int sec = TaldaTo.instance.GetTimestamp() - nLastAdTimeStamp;

        // Checked in order: once the limit is reached only the disabled button shows. When the
        // cooldown has passed, the buy button is enabled. Otherwise the disabled button shows with
        // a countdown.
        if (nMaxAdTimes - nCurAdTimes <= 0)
        {
            _adbonus.gameObject.SetActive(false);
            _btnBuy0.gameObject.SetActive(false);
            _btnBuy0Dis.gameObject.SetActive(true);
        }
        else if (sec > (int)DataStorage.ConstVal.TIMER_VIDEO_BANK)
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

            // Remaining time as minutes and zero-padded seconds; e.g. 125 seconds left gives "2 :
            // 05".
            int remainsec = (int)DataStorage.ConstVal.TIMER_VIDEO_BANK - sec;
            int min = remainsec / 60;
            int restsec = remainsec % 60;
            string strSec;
            if (restsec < 10)
                strSec = "0" + restsec;
            else
                strSec = "" + restsec;
            _adbonustime.text = "" + min + " : " + strSec;

            hasBonusWait = true;
        }

        for (int i = 0; i < _rewards.Length; i++)
        {
            // Packs use skus coins1 to coins3, matching slots 0 to 2.
            string sku = "coins" + (i + 1);
            InappProduct product1 = DataStorage.Inapps.Find(x => x.Sku == sku);

            _rewards[i].text = "+" + product1.Value;
            _buy[i].text = "" + product1.BuyValue;
        }

        if (hasBonusWait)
        {
            // Each call during the wait starts one more refresh, so the countdown redraws once a
            // second. It stops once sec passes the timer or the limit is reached.
            StartCoroutine(RefreshWaitWnd());
        }
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_back")
        {
            Manager.MoveScreenBack();
        }
        else if (btn == "btn_buy0")
        {
            // When no video is available a message says so instead of playing one.
            if (PrileTor.instance.IsVideoAvaliable("视频"))
            {
                Action onVideoTrue = () => {
                    InappProduct product = DataStorage.Inapps.Find(x => x.Sku == "adv_coins");
                    DataStorage.Player.AddCoins(product.Value);

                    // Stores this video's time for the cooldown and raises today's count, which
                    // ShowParams reads for the limit.
                    int nTimestampAd = TaldaTo.instance.GetTimestamp();
                    PlayerPrefs.SetInt("TaldaTo_Video_Coins_Times", nTimestampAd);

                    int nAdTimes = PlayerPrefs.GetInt("TaldaTo_Video_Coins_Today", 0);
                    nAdTimes++;
                    PlayerPrefs.SetInt("TaldaTo_Video_Coins_Today", nAdTimes);


                    Manager.SwitchScreen("message_reward " + product.Value + "," + 0);
                    ShowParams();
                };

                Action onVideoFalse = () => {
                };
                PrileTor.instance.ShowVideo(onVideoTrue, onVideoFalse, "视频");

            }
            else
            {
                Manager.SwitchScreen("message txt_video_no");
            }
        }
        else if (btn == "btn_buy1")
        {
            OnBuy(1);
        }
        else if (btn == "btn_buy2")
        {
            OnBuy(2);
        }
        else if (btn == "btn_buy3")
        {
            OnBuy(3);
        }
        else base.OnBtnClick(btn, action);
    }

    private void OnBuy(int nType)
    {
        string sku = "coins" + (nType);
        InappProduct product = DataStorage.Inapps.Find(x => x.Sku == sku);

        // Only gem-priced packs are handled; a pack with any other BuyType does nothing on click.
        if (product.BuyType == ResType.Jem)
        {
            if (DataStorage.Player.Jems < product.BuyValue)
            {
                // The not_enough screen gets the shortfall; e.g. price 50 with 20 gems passes 30.
                Manager.SwitchScreen("not_enough jem " + (product.BuyValue - DataStorage.Player.Jems));
            }
            else
            {
                Debug.Log("product.Value:" + product.Value);
                DataStorage.Player.SubJems(product.BuyValue);
                DataStorage.Player.AddCoins(product.Value);
                Manager.SwitchScreen("message_reward " + product.Value + "," + 0);
                ShowParams();
            }
        }
    }

    System.Collections.IEnumerator RefreshWaitWnd()
    {
        yield return new WaitForSeconds(1);
        ShowParams();
    }
}
