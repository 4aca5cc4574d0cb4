/*
 * Runs the subscription screen from four PlayerPrefs values: subscribed, daily gold claimed, a
 * "ready" flag that picks the buy label, and a stored time string. ShowParams turns these flags
 * into one of three button layouts. Buying sets the subscribed flag once payment succeeds.
 * Claiming gives 3 gems and sets the gold flag, which switches the claim button to its disabled
 * image. Every handler ends by calling ShowParams, so the layout always comes from the stored
 * flags.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Stores;

class BankSubWnd : GuiScreen
{
    private Button _btnBuy;
    private Button _btnGet;
    private Image _btnGetDis;
    private Text _textBuy1;
    private Text _textBuy2;
    private Text _textGet1;
    private Text _textGet2;
    private Text _textGetDis1;
    private Text _textGetDis2;

    protected override void OnStart()
    {
        base.OnStart();

        _btnBuy = GetChild<Button>("btn_Buy");
        _btnGet = GetChild<Button>("btn_Get");
        _btnGetDis = GetChild<Image>("btn_Get_dis");
        _textBuy1 = GetChild<Text>("txt_Buy1");
        _textBuy2 = GetChild<Text>("txt_Buy2");
        _textGet1 = GetChild<Text>("txt_Get1");
        _textGet2 = GetChild<Text>("txt_Get2");
        _textGetDis1 = GetChild<Text>("txt_GetDis1");
        _textGetDis2 = GetChild<Text>("txt_GetDis2");
    }

    protected override void OnShow()
    {
        base.OnShow();

        ShowParams();
    }

    public void ShowParams()
    {
        bool bSubscribed = PlayerPrefs.GetInt("TaldaTo_Subscribe", 0) == 1;
        bool bSubscribedGold = PlayerPrefs.GetInt("TaldaTo_SubscribeGold", 0) == 1;
        bool bSubscribedReady = PlayerPrefs.GetInt("TaldaTo_SubscribeReady", 0) == 1;
        string subTime = PlayerPrefs.GetString("TaldaTo_SubscribeTime", "");

        // The active and disabled claim buttons show the same formatted time, so whichever one is
        // visible reads the same.
        _textGet2.text = string.Format(Lang.Get("txt_subscribe_time"), subTime);
        _textGetDis2.text = string.Format(Lang.Get("txt_subscribe_time"), subTime);

        // Only the first buy label depends on the ready flag; the second label uses the same key
        // in both branches.
        if (bSubscribedReady)
        {
            _textBuy1.text = Lang.Get("txt_subscribe_buy2_b");
            _textBuy2.text = Lang.Get("txt_subscribe_buy2_s");
        }
        else
        {
            _textBuy1.text = Lang.Get("txt_subscribe_buy1_b");
            _textBuy2.text = Lang.Get("txt_subscribe_buy2_s");
        }

        // Three layouts: not subscribed shows only Buy; subscribed with gold unclaimed shows Get;
        // subscribed with gold claimed shows only the disabled Get image.
        if (bSubscribed)
        {
            _btnBuy.gameObject.SetActive(false);

            if (bSubscribedGold)
            {
                _btnGet.gameObject.SetActive(false);
                _btnGetDis.gameObject.SetActive(true);
            }
            else
            {
                _btnGet.gameObject.SetActive(true);
                _btnGetDis.gameObject.SetActive(false);
            }
        }
        else
        {
            _btnBuy.gameObject.SetActive(true);
            _btnGet.gameObject.SetActive(false);
            _btnGetDis.gameObject.SetActive(false);
        }
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if ("btn_back" == btn)
        {
            Manager.MoveScreenBack("");
        }
        else if ("btn_Buy" == btn)
        {
            // The store product id is the name of the Inapps.subscription enum value, and the flag
            // is set only when the callback reports paid.
            DataLoader.Purchase(Inapps.subscription.ToString(), paid =>
            {
                if (paid) PlayerPrefs.SetInt("TaldaTo_Subscribe", 1);
                ShowParams();
            });
        }
        else if ("btn_Get" == btn)
        {
            // The gold flag blocks a second claim, because ShowParams then hides btn_Get.
            DataStorage.Player.AddJems(3);

            PlayerPrefs.SetInt("TaldaTo_SubscribeGold", 1);

            Manager.SwitchScreen("message_reward " + 0 + "," + 3);

            ShowParams();
        }
        else if ("btn_Restore" == btn)
        {
            InappManager.instance.RestorePurchase();
        }
        else if ("btn_Clause" == btn)
        {
            Application.OpenURL("http://games.example/service/term?gameid=1009");
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }
}
