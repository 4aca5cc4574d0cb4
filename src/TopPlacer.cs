/*
 * Builds the shared top bar: Awake clones the top prefab under this object, wires its coin, jem,
 * sub, back and home buttons, and hides each one whose serialized show flag is off. Update copies
 * the player's coin and jem balances into the bar every frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

internal class TopPlacer : ExtMonoBeh
{
	[SerializeField]
	private bool _showCoin = true;

	[SerializeField]
	private bool _showJem = true;

	[SerializeField]
	private bool _showSub = true;

	[SerializeField]
	private bool _showBack = true;

	[SerializeField]
	private bool _showHome = true;

	private UnityEngine.UI.Button _back;

	private UnityEngine.UI.Button _home;

	private Text _coins;

	private Text _jems;

	private void Awake()
	{
		// The clone is made before the lookups below, which expect the bar's buttons and labels
		// under this object.
		Helper.Clone(Resources.Load<GameObject>("screens/items/top"), base.transform).SetActive(true);
		this._coins = base.GetChild<Text>("txt_coin");
		this._jems = base.GetChild<Text>("txt_jem");
		UnityEngine.UI.Button btnCoin = base.GetChild<UnityEngine.UI.Button>("btn_coin");
		btnCoin.onClick.AddListener(this.OnCoinClick);
		btnCoin.gameObject.SetActive(this._showCoin);
		UnityEngine.UI.Button btnJem = base.GetChild<UnityEngine.UI.Button>("btn_jem");
		btnJem.onClick.AddListener(this.OnJemClick);
		btnJem.gameObject.SetActive(this._showJem);
		// On Android the sub button is always hidden, whatever the serialized flag says.
		if (Application.platform == RuntimePlatform.Android)
		{
			this._showSub = false;
		}
		UnityEngine.UI.Button btnSub = base.GetChild<UnityEngine.UI.Button>("btn_sub");
		btnSub.onClick.AddListener(this.OnSubClick);
		btnSub.gameObject.SetActive(this._showSub);
		this._back = base.GetChild<UnityEngine.UI.Button>("btn_back");
		this._back.onClick.AddListener(delegate()
		{
			ScreenManager.CurManager.MoveScreenBack("");
		});
		this._back.gameObject.SetActive(this._showBack);
		this._home = base.GetChild<UnityEngine.UI.Button>("btn_home");
		this._home.onClick.AddListener(delegate()
		{
			ScreenManager.CurManager.PlaySound("click", false, 0f);
			// Inside the menu scene, home only moves back to the menu screen; from any other scene
			// it loads the menu scene instead.
			if (base.gameObject.scene.name == "menu")
			{
				ScreenManager.CurManager.MoveScreenBack("menu");
				return;
			}
			InterimContext.LoadScene("menu");
		});
		this._home.gameObject.SetActive(this._showHome);
	}

	private void OnJemClick()
	{
		// Opening the jem bank is skipped when it is already the current screen, so a repeat click
		// neither switches again nor plays the sound.
		if (!ScreenManager.CurManager.CurScreen.name.Equals("bank_jem"))
		{
			ScreenManager.CurManager.PlaySound("click", false, 0f);
			ScreenManager.CurManager.CurScreen.SwitchScreen("bank_jem");
		}
	}

	private void OnCoinClick()
	{
		if (!ScreenManager.CurManager.CurScreen.name.Equals("bank_coin"))
		{
			ScreenManager.CurManager.PlaySound("click", false, 0f);
			ScreenManager.CurManager.CurScreen.SwitchScreen("bank_coin");
		}
	}

	private void OnSubClick()
	{
		ScreenManager.CurManager.PlaySound("click", false, 0f);
		ScreenManager.CurManager.CurScreen.SwitchScreen("bank_sub");
	}

	public void Update()
	{
		this._coins.text = DataStorage.Player.Coins.ToString();
		this._jems.text = DataStorage.Player.Jems.ToString();
	}
}
