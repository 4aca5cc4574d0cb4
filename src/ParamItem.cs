/*
 * Shows a localized parameter name beside an integer value; Awake makes the value label use the
 * name label's colour.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

internal class ParamItem : ExtMonoBeh
{
	private Text _name;

	private Text _val;

	private void Awake()
	{
		this._name = base.GetChild<Text>("txt_name");
		this._val = base.GetChild<Text>("txt_param");
		this._val.color = this._name.color;
	}

	public void Setup(string n, int val, bool upgraded = false)
	{
		this._name.text = Lang.Get(n);
		this._val.text = val.ToString();
	}
}
