/*
 * Shows a reward popup whose show tag reads "gold,jems". A missing part counts as 0, and each item
 * is shown only when its amount is above 0, so "50" shows gold only.
 */
using UnityEngine;
using UnityEngine.UI;

class MsgRewardWnd : GuiScreen
{
	private GameObject _itemGold;
	private GameObject _itemJem;
	private Text _ribbon;
	private Text _textGold;
	private Text _textJem;
	
	protected override void OnStart()
	{
		base.OnStart();

		// GameObject.Find searches the whole scene and finds only active objects, so both items
		// must be active when OnStart runs.
		_itemGold = GameObject.Find("item_gold");
		_itemJem = GameObject.Find("item_jem");
		_ribbon = GetChild<Text>("txt_ribbon");
		_textGold = GetChild<Text>("txt_gold");
		_textJem = GetChild<Text>("txt_jem");
	}
	
	protected override void OnShow()
	{
		base.OnShow();
		var msgParams = ShowTag.Split(',');
		var goldVal = msgParams.Length > 0 ? Helper.Parse(msgParams[0]) : 0;
		var jemsVal = msgParams.Length > 1 ? Helper.Parse(msgParams[1]) : 0;

		_textGold.text = goldVal.ToString();
		_textJem.text = jemsVal.ToString();

		_itemGold.SetActive(goldVal > 0);
		_itemJem.SetActive(jemsVal > 0);
	}
}
