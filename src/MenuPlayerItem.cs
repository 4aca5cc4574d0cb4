/*
 * Shows one row of a player list: Awake fetches the row's children, and Setup clears its texts,
 * shows its background and writes the one-based place. SetColor turns the highlight on only for
 * indexes above zero.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

internal class MenuPlayerItem : ExtMonoBeh
{
	private Image _avatar;

	private Text _name;

	private Text _score;

	private Text _place;

	private Image _select;

	private Text _admin;

	private Image _fon;

	private bool _isAdmin;

	private int _idx = -1;

	private void Awake()
	{
		this._avatar = base.GetChild<Image>("avatar");
		this._name = base.GetChild<Text>("txt_name");
		this._score = base.GetChild<Text>("txt_rating");
		this._place = base.GetChild<Text>("txt_num");
		this._select = base.GetChild<Image>("select");
		this._admin = base.GetChild<Text>("txt_info");
		this._fon = base.GetChild<Image>("fon");
	}

	public void Setup(int idx, bool isAdmin)
	{
		this._name.text = "";
		this._admin.text = "";
		// Setup undoes any earlier HideContent(true), so a reused row always starts visible.
		this.HideContent(false);
		if (this._score != null)
		{
			this._score.text = "";
		}
		this._idx = idx;
		this._isAdmin = isAdmin;
		if (this._place != null)
		{
			// idx is zero-based, so index 0 displays as place 1.
			this._place.text = (idx + 1).ToString();
		}
	}

	public void SetColor(int idx)
	{
		if (this._select != null)
		{
			this._select.enabled = (idx > 0);
		}
	}

	public void HideContent(bool hide)
	{
		this._fon.gameObject.SetActive(!hide);
	}
}
