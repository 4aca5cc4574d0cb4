/*
 * Drives one continue option: a click reports the option's serialized type through OnLoose, and
 * Refresh updates its price text and, in endless runs, the count of video continues left. The ad
 * type also clears GameData.HaveAdvContinue and refreshes itself right after reporting.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

internal class LooseItem : ExtMonoBeh
{
	[SerializeField]
	private LooseItemType _type;

	public UnityAction<LooseItemType> OnLoose;

	private Text _price;

	private UnityEngine.UI.Button _item1;

	private Text _endlessAdv;

	private void Awake()
	{
		this._price = base.GetChild<Text>("txt_price");
		this._item1 = base.GetChild<UnityEngine.UI.Button>("item1");
		this._endlessAdv = base.GetChild<Text>("txt_continued_endless_adv");
		// Only the first Button found among the children is wired, and an item without one never
		// raises OnLoose.
		UnityEngine.UI.Button button = base.GetComponentInChildren<UnityEngine.UI.Button>();
		if (button != null)
		{
			button.onClick.AddListener(this.OnClick);
		}
	}

	private void OnClick()
	{
		if (this._type == LooseItemType.ContinueAd)
		{
			this.OnVideoFinished();
			this.Refresh();
		}
		else
		{
			this.OnLoose(this._type);
		}
	}

	private void OnVideoFinished()
	{
		this.OnLoose(this._type);
		GameData.HaveAdvContinue = false;
	}

	/// <summary>
	/// Priced types show the price at the shared continue counter, which grows with every continue
	/// taken, as NodeEnd checks and GameWnd charges it.
	/// </summary>
	public void Refresh()
	{
		if (this._price != null)
		{
			if (this._type == LooseItemType.ContinueCoin)
			{
				this._price.text = TaldaTo.instance.GetCountDouble(DataStorage.Params.RibbonPrice[0], GameData.ContinueCounter).ToString();
			}
			if (this._type == LooseItemType.ContinueJems)
			{
				this._price.text = TaldaTo.instance.GetCountDouble(DataStorage.Params.RibbonPrice[1], GameData.ContinueCounter).ToString();
			}
		}
		// With neither an arcade mission nor a level loaded the run is endless and limited to 2
		// video continues: with EndlessVideoCount 1 the label shows 1 of 2 left and item1 stays
		// visible, while at 2 or more it shows 0 and item1 is hidden.
		if (GameData.ArcadeMission == null && GameData.LevelData == null)
		{
			if (this._endlessAdv != null)
			{
				int num = 2;
				if (GameData.EndlessVideoCount >= num)
				{
					this._endlessAdv.text = Lang.Get("txt_continue") + " （" + 0 + "/" + num + "）";
				}
				else
				{
					this._endlessAdv.text = string.Concat(new object[]
					{
						Lang.Get("txt_continue"),
						" （",
						num - GameData.EndlessVideoCount,
						"/",
						num,
						"）"
					});
				}
			}
			if (this._item1 != null)
			{
				if (GameData.EndlessVideoCount >= 2)
				{
					this._item1.gameObject.SetActive(false);
				}
				else
				{
					this._item1.gameObject.SetActive(true);
				}
			}
		}
	}
}
