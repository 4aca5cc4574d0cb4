/*
 * Runs the flyer shop: the player steps through DataStorage.Flyers with the arrow buttons, each
 * step loads that flyer's model and redraws its stats and price, and the screen offers buy, get,
 * take or upgrade depending on ownership and price type. DataStorage.Player.curFlyer holds the
 * browsed index, which the upgrade screen also reads, while Player.Flyer holds the flyer the
 * player has chosen. Stat rows are clones of one template row, kept in _pool and refilled by
 * ShowParams. Purchases go through a confirmation message screen whose callback buys and redraws,
 * and most button clicks end with Saver.DoSave.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

class ShopWnd : GuiScreen
{
    /// <summary>
    /// Stat rows reused across redraws; the row at index i shows the i-th entry of the browsed
    /// flyer's ups list.
    /// </summary>
    readonly List<ParamItem> _pool = new List<ParamItem>();

    private Text _name;
    private Text _price;
    private Image _priceImg;
    private Text _pricemsg;

    private Button _btnUpgrade;
    private Image _btnUpgradeDis;
    private Button _btnBuy;
    private Button _btnTake;
    private Button _btnGet;
    private Image _btnGetDis;

    private Button _btnLeft;
    private Button _btnRight;
    private Image _btnLeftDis;
    private Image _btnRightDis;

    /// <summary>
    /// Template that GetItem clones for new rows.
    /// </summary>
    private ParamItem _sample;

    protected override void OnStart()
    {
        base.OnStart();
        _name = GetChild<Text>("txt_title");
        _price = GetChild<Text>("txt_price");
        _priceImg = GetChild<Image>("price");
        _pricemsg = GetChild<Text>("txt_pricemsg");
        _btnUpgrade = GetChild<Button>("btn_up");
        _btnUpgradeDis = GetChild<Image>("btn_up_disable");
        _btnBuy = GetChild<Button>("btn_buy");
        _btnTake = GetChild<Button>("btn_take");
        _btnGet = GetChild<Button>("btn_get");
        _btnGetDis = GetChild<Image>("btn_get_disable");

        _btnLeft = GetChild<Button>("btn_arrow_left");
        _btnRight = GetChild<Button>("btn_arrow_right");
        _btnLeftDis = GetChild<Image>("btn_arrow_left_disable");
        _btnRightDis = GetChild<Image>("btn_arrow_right_disable");

        _sample = GetChild<ParamItem>("item");
    }

    protected override void OnShow()
    {
        base.OnShow();

        // A negative curFlyer means nothing is being browsed yet, so browsing starts at the flyer
        // the player uses.
        if (DataStorage.Player.curFlyer < 0)
        {
            DataStorage.Player.curFlyer = DataStorage.Player.Flyer;
        }

        ShowParams();
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_arrow_left")
        {
            // At the first flyer the click is ignored, and the early return also skips the save at
            // the end.
            if (DataStorage.Player.curFlyer <= 0)
            {
                return;
            }

            DataStorage.Player.curFlyer--;
            // The newly browsed flyer's model is loaded before the redraw, so the preview matches
            // the panel.
            PlayerLoader.Loader.Load(DataStorage.Flyers[DataStorage.Player.curFlyer]);
            ShowParams();
        }
        else if (btn == "btn_arrow_right")
        {
            // With three flyers the last index is 2, so from index 2 the right arrow does nothing.
            if (DataStorage.Player.curFlyer >= DataStorage.Flyers.Length - 1)
            {
                return;
            }

            DataStorage.Player.curFlyer++;
            PlayerLoader.Loader.Load(DataStorage.Flyers[DataStorage.Player.curFlyer]);
            ShowParams();
        }
        else if (btn == "btn_up")
        {
            Manager.SwitchScreen("upgrade");
        }
        else if (btn == "btn_buy")
        {
            // param is the catalogue entry for the browsed flyer; price_type 1 is checked against
            // coins and 2 against jems.
            var param = DataStorage.Bugs[DataStorage.Flyers[DataStorage.Player.curFlyer]];
            if (param.price_type == 1)
            {
                if (DataStorage.Player.Coins < param.price)
                {
                    // The not_enough screen receives the shortfall, e.g. a price of 500 with 320
                    // coins opens "not_enough coin 180".
                    Manager.SwitchScreen("not_enough coin " + (param.price - DataStorage.Player.Coins));
                }
                else
                {
                    // SwitchScreen must run first so CurScreen is the message window when it is
                    // cast; BuyBug and the redraw run only from the callback handed to it.
                    Manager.SwitchScreen("message txt_shop_askbuy");
                    ((MsgWnd)Manager.CurScreen).SetCallbacks(() =>
                    {
                        DataStorage.Player.BuyBug(param.id);
                        ShowParams();
                    }, null);
                }
            }
            else if (param.price_type == 2)
            {
                if (DataStorage.Player.Jems < param.price)
                {
                    Manager.SwitchScreen("not_enough jem " + (param.price - DataStorage.Player.Jems));
                }
                else
                {
                    Manager.SwitchScreen("message txt_shop_askbuy");
                    ((MsgWnd)Manager.CurScreen).SetCallbacks(() =>
                    {
                        DataStorage.Player.BuyBug(param.id);
                        ShowParams();
                    }, null);
                }
            }
        }
        else if (btn == "btn_get")
        {
            var param = DataStorage.Bugs[DataStorage.Flyers[DataStorage.Player.curFlyer]];
            if (param.price_type == 3)
            {
                // Type 3 unlocks once the stored video count reaches price, e.g. a count of 3
                // against a price of 5 does nothing; the click repeats the test ShowParams used
                // for the button.
                if (PlayerPrefs.GetInt("TaldaTo_Video_Count", 0) >= param.price)
                {
                    DataStorage.Player.GetBug(param.id);
                    ShowParams();
                }
            }
            else if (param.price_type == 4)
            {
                // Type 4 splits by platform: on iPhone the stored subscription flag must be 1,
                // elsewhere the arcade score must reach price.
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    if (PlayerPrefs.GetInt("TaldaTo_Subscribe", 0) == 1)
                    {
                        DataStorage.Player.GetBug(param.id);
                        ShowParams();
                    }
                }
                else
                {
                    if ((DataStorage.Player.GetScores("arcade").Scores >= param.price))
                    {
                        DataStorage.Player.GetBug(param.id);
                        ShowParams();
                    }
                }
            }
        }
        else if (btn == "btn_take")
        {
            // The browsed flyer becomes the player's own; its model is already loaded from
            // browsing, so nothing is reloaded.
            DataStorage.Player.Flyer = DataStorage.Player.curFlyer;
            Manager.MoveScreenBack();
        }
        else
        {
            // Any other button first reloads the model of Player.Flyer, so a flyer only previewed
            // with the arrows does not stay loaded.
            PlayerLoader.Loader.Load(DataStorage.Flyers[DataStorage.Player.Flyer]);
            base.OnBtnClick(btn, action);
        }

        // Every branch that does not return early saves, including those that only switch screens.
        Saver.DoSave();
    }

    ParamItem GetItem(int idx)
    {
        // The pool grows by one clone when idx equals its size, so callers must ask for indices in
        // order from 0; a larger gap would index past the list.
        if (idx >= _pool.Count)
        {
            _pool.Add(_sample.Clone<ParamItem>());
        }
        return _pool[idx];
    }

    private void ShowParams()
    {
        // The template is visible only while GetItem may clone it, and is hidden again once the
        // rows are built.
        _sample.Visible = true;

        var param = DataStorage.Bugs[DataStorage.Flyers[DataStorage.Player.curFlyer]];
        // userFlyer is null when the player doesn't own the browsed flyer, and that decides every
        // button below.
        var userFlyer = DataStorage.Player.Bugs
            .FirstOrDefault(x => x.Id == param.id);

        _name.text = Lang.Get(param.name);

        int idx = 0;
        for (int i = 0; i < param.ups.Count; i++)
        {
            var paramName = param.ups[i].param;

            // The three handling stats are shown times ten, e.g. 0.73 becomes 7 after rounding,
            // while other stats are only rounded, e.g. 12.6 becomes 13.
            if (paramName == "handling" || paramName == "rain_handling" || paramName == "umbrella_handling")
            {
                GetItem(idx++).Setup("param_" + paramName, Mathf.RoundToInt(param.GetParamVal(paramName) * 10), false);
            }
            else
            {
                GetItem(idx++).Setup("param_" + paramName, Mathf.RoundToInt(param.GetParamVal(paramName)), false);
            }
        }
        // Rows left over from a flyer with more stats are hidden.
        Helper.ResizePool(_pool, _sample, idx);
        _sample.Visible = false;



        // Each arrow swaps with its disabled image: with three flyers and curFlyer 0, the left
        // arrow shows disabled and the right one active.
        _btnLeft.gameObject.SetActive(DataStorage.Player.curFlyer > 0);
        _btnRight.gameObject.SetActive(DataStorage.Player.curFlyer < DataStorage.Flyers.Length - 1);
        _btnLeftDis.gameObject.SetActive(!_btnLeft.gameObject.activeSelf);
        _btnRightDis.gameObject.SetActive(!_btnRight.gameObject.activeSelf);

        _btnUpgrade.gameObject.SetActive(userFlyer != null);
        _btnUpgradeDis.gameObject.SetActive(!_btnUpgrade.gameObject.activeSelf);

        // An owned flyer can only be taken, so buy, get and both price texts are hidden.
        if (userFlyer != null)
        {
            _btnTake.gameObject.SetActive(true);

            _btnBuy.gameObject.SetActive(false);

            _btnGet.gameObject.SetActive(false);
            _btnGetDis.gameObject.SetActive(false);

            _price.gameObject.SetActive(false);
            _pricemsg.gameObject.SetActive(false);
        }
        else
        {
            _btnTake.gameObject.SetActive(false);
            _btnBuy.gameObject.SetActive(true);

            // These are defaults for an unowned flyer, and each price type below turns off what it
            // doesn't use; an unknown type hides buy, get and both price texts.
            _btnGet.gameObject.SetActive(true);
            _btnGetDis.gameObject.SetActive(true);

            _price.gameObject.SetActive(true);
            _pricemsg.gameObject.SetActive(true);

            if (param.price_type == 1)
            {
                _price.gameObject.SetActive(true);
                _pricemsg.gameObject.SetActive(false);

                _price.text = param.price.ToString();
                _priceImg.sprite = ResStorage.GetSprite("icons/resource/icon_coin");

                _btnGet.gameObject.SetActive(false);
                _btnGetDis.gameObject.SetActive(false);
                _btnBuy.gameObject.SetActive(true);
            }
            else if (param.price_type == 2)
            {
                _price.gameObject.SetActive(true);
                _pricemsg.gameObject.SetActive(false);

                _price.text = param.price.ToString();
                _priceImg.sprite = ResStorage.GetSprite("icons/resource/icon_jem");

                _btnGet.gameObject.SetActive(false);
                _btnGetDis.gameObject.SetActive(false);
                _btnBuy.gameObject.SetActive(true);
            }
            else if (param.price_type == 3)
            {
                _price.gameObject.SetActive(false);
                _pricemsg.gameObject.SetActive(true);

                var cnt = PlayerPrefs.GetInt("TaldaTo_Video_Count", 0);
                // The localised format receives the current video count and the required count,
                // and get is active only once the count reaches price.
                _pricemsg.text = string.Format(Lang.Get("txt_shop_type3"), cnt, param.price);

                _btnGet.gameObject.SetActive(cnt >= param.price);
                _btnGetDis.gameObject.SetActive(!_btnGet.gameObject.activeSelf);
                _btnBuy.gameObject.SetActive(false);
            }
            else if (param.price_type == 4)
            {
                _price.gameObject.SetActive(false);
                _pricemsg.gameObject.SetActive(true);

                // This is the same platform split as the get click, so the active button matches
                // what a click will accept.
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    var isSubscriber = PlayerPrefs.GetInt("TaldaTo_Subscribe", 0) == 1;
                    _pricemsg.text = Lang.Get("txt_shop_type4_ios");

                    _btnGet.gameObject.SetActive(isSubscriber);
                    _btnGetDis.gameObject.SetActive(!_btnGet.gameObject.activeSelf);
                    _btnBuy.gameObject.SetActive(false);
                }
                else
                {
                    var scr = DataStorage.Player.GetScores("arcade").Scores;
                    _pricemsg.text = string.Format(Lang.Get("txt_shop_type4"), param.price);

                    _btnGet.gameObject.SetActive(scr >= param.price);
                    _btnGetDis.gameObject.SetActive(!_btnGet.gameObject.activeSelf);
                    _btnBuy.gameObject.SetActive(false);
                }
            }
            else
            {
                _btnBuy.gameObject.SetActive(false);
                _btnGet.gameObject.SetActive(false);
                _btnGetDis.gameObject.SetActive(false);
                _price.gameObject.SetActive(false);
                _pricemsg.gameObject.SetActive(false);
            }
        }
    }
}
