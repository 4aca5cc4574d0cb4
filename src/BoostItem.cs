/*
 * Offers one equipment type, set in the inspector, for the shared slots in GameData.Equips. Buying
 * and using both target the first slot holding Equip.None. A buy also checks the player's coins
 * against this type's price. When coins are short, it switches to a screen whose name carries the
 * shortfall. Every frame, Update counts the filled slots and decides whether the buy button or the
 * use button is shown.
 */
using UnityEngine;
using UnityEngine.UI;

class BoostItem : ExtMonoBeh
{
    [SerializeField]
    private Equip _type;
    private Text _count;
    private Text _price;
    private Button _buy;
    private Button _use;

    void Awake()
    {
        _count = GetChild<Text>("txt_val");
        _price = GetChild<Text>("txt_support_coin");
        _buy = GetChild<Button>("btn_buy");
        _buy.onClick.AddListener(OnBuyClick);
        _use = GetChild<Button>("btn_use");
        if (_use != null)
            _use.onClick.AddListener(OnUseClick);

        // An item configured as Overall is hidden as soon as it wakes.
        if (_type == Equip.Overall)
        {
            Visible = false;
        }
    }

    private void OnUseClick()
    {
        var index = -1;
        for (var i = 0; i < GameData.Equips.Length; i++)
            if (GameData.Equips[i] == Equip.None)
            {
                index = i;
                break;
            }

        // Helmet and Umbrella write their own type. Every other type writes Overall. Nothing
        // changes when no slot is free.
        if (_type == Equip.Helmet)
        {
            if (index >= 0)
            {
                GameData.Equips[index] = Equip.Helmet;
            }
        }
        else if (_type == Equip.Umbrella)
        {
            if (index >= 0)
            {
                GameData.Equips[index] = Equip.Umbrella;
            }
        }
        else if (index >= 0)
        {
            GameData.Equips[index] = Equip.Overall;
        }
    }

    private void OnBuyClick()
    {
        var slot = -1;
        for (var i = 0; i < GameData.Equips.Length; i++)
            if (GameData.Equips[i] == Equip.None)
            {
                slot = i;
                break;
            }

        // With no free slot a buy charges nothing.
        if (slot < 0)
        {
            return;
        }

        var price = Price;
        if (DataStorage.Player.Coins < price)
        {
            // With 40 coins and a price of 100, the screen name passed is "not_enough coin 60".
            GameContext.Instance.SwitchScreen("not_enough coin " + (price - DataStorage.Player.Coins));
            return;
        }

        // The coins are taken before the slot is filled, so a slot is only filled once payment has
        // been made.
        DataStorage.Player.Pay(ResType.Coin, price, ResPlace.Equip, _type.ToString());
        GameData.Equips[slot] = _type;
    }

    /// <summary>
    /// The first price entry for this type; anything not Helmet or Umbrella is priced as a suit.
    /// </summary>
    private int Price
    {
        get
        {
            if (_type == Equip.Helmet)
            {
                return DataStorage.Params.HelmetPrice[0];
            }
            if (_type == Equip.Umbrella)
            {
                return DataStorage.Params.UmbrellaPrice[0];
            }
            return DataStorage.Params.SuitPrice[0];
        }
    }

    void Update()
    {
        var helmets = 0;
        var umb = 0;
        var ove = 0;
        for (var i = 0; i < GameData.Equips.Length; i++)
        {
            if (GameData.Equips[i] == Equip.Helmet)
            {
                helmets++;
            }
            if (GameData.Equips[i] == Equip.Umbrella)
            {
                umb++;
            }
            if (GameData.Equips[i] == Equip.Overall)
            {
                ove++;
            }
        }
        // Counts the slots not holding one of the three types. A four-slot array with one helmet
        // and one umbrella leaves 2.
        var freeSlots = GameData.Equips.Length - helmets - umb - ove;

        var count = 0;

        if (_count != null)
        {
            _count.text = count.ToString();
        }
        _price.text = Price.ToString();

        // Buy is active when count is zero, no slot is free or there is no use button. The use
        // button, when present, always takes the opposite state.
        _buy.gameObject.SetActive(count == 0 || freeSlots == 0 || _use == null);
        if (_use != null)
            _use.gameObject.SetActive(!_buy.gameObject.activeSelf);
    }
}
