/*
 * Shortage notice. ShowTag picks the icon and the localized text: tag coin loads
 * icons/resource/icon_coin and the key txt_not_coin. ShowParam is printed as the amount. OK closes
 * the notice and, for coin or jem, opens the matching bank screen; any other tag only closes it.
 */
using UnityEngine;
using UnityEngine.UI;


class NotEnoughtWnd : GuiScreen
{
    private Image _icon;
    private Text _value;
    private Text _ribbon;

    protected override void OnStart()
    {
        base.OnStart();
        _icon = GetChild<Image>("icon");
        _value = GetChild<Text>("txt_val");
        _ribbon = GetChild<Text>("txt_ribbon");
    }

    protected override void OnShow()
    {
        base.OnShow();
        _icon.sprite = ResStorage.GetSprite("icons/resource/icon_" + ShowTag);
        _value.text = ShowParam.ToString();
        _ribbon.text = Lang.Get("txt_not_" + ShowTag);
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_ok")
        {
            Manager.MoveScreenBack("");
            if (ShowTag == "coin") Manager.SwitchScreen("bank_coin");
            else if (ShowTag == "jem") Manager.SwitchScreen("bank_jem");
        }
        else base.OnBtnClick(btn, action);
    }

}
