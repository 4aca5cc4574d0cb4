/*
 * One upgrade row: a strip of toggles shows how many of the available levels are bought, and the
 * up button raises OnUpgrade with this row, whose Price the listener can read. Once every level is
 * bought, the button is hidden and the complete mark is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

class UpgradeItem : ExtMonoBeh
{
	public int Price { get; set;}

	private readonly List<Toggle> _pool = new List<Toggle>();

	private Text _name;
	private Toggle _sample;
	private Button _btnUp;
	private Image _complete;
	private Text _price;

	/// <summary>
	/// Starts as an empty delegate, so it can be raised without a null check.
	/// </summary>
	public UnityAction<UpgradeItem> OnUpgrade = delegate {};

	void Awake()
	{
		_name = GetChild<Text>("txt_name");
		_sample = GetChild<Toggle>("item");
		_btnUp = GetChild<Button>("btn_up");
		_complete = GetChild<Image>("complete");
		_price = GetChild<Text>("txt_price_up");

		_btnUp.onClick.AddListener(OnUpgradeClick);
	}

	void OnUpgradeClick()
	{
		OnUpgrade(this);
	}

	void OnClick()
	{
		Debug.Log("on click");
	}

	public void Setup(string param, int count, int ups)
	{
		_sample.gameObject.SetActive(true);

		// Grows the pool to at least ups + 1 toggles; only the first ups are shown.
		while (_pool.Count <= ups) {
			_pool.Add(_sample.gameObject.Clone<Toggle>());
		}
		
        _sample.gameObject.SetActive(false);

		// For count 2 and ups 5, toggles 0 to 4 are shown and only 0 and 1 are on.
		for (var i = 0; i < _pool.Count; i++) {
			_pool[i].enabled = true;
			_pool[i].gameObject.SetActive(i < ups);
			_pool[i].isOn = i < count;
			_pool[i].enabled = false;
		}

		_name.text = Lang.Get(param);
		// Looked up even when count equals ups, so UpgradePrice needs an entry at index count.
		Price = DataStorage.Params.UpgradePrice[count];
		_price.text = Price.ToString();
		_btnUp.gameObject.SetActive(count < ups);
		_complete.gameObject.SetActive(!_btnUp.gameObject.activeSelf);
	}
}
