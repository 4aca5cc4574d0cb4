/*
 * Shows one promoted game's icon; a click records an analytics event with the game's name and
 * opens the game's URL.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Events;
using UnityEngine.UI;

internal class OtherGameItem : ExtMonoBeh
{
	private Image _icon;

	private OtherGame _game;

	private void Awake()
	{
		this._icon = base.GetChild<Image>("ico_game");
		base.GetComponentInChildren<UnityEngine.UI.Button>().onClick.AddListener(delegate()
		{
			Analytics.CustomEvent("other_click:" + this._game.Name);
			Application.OpenURL(this._game.Url);
		});
	}

	public void Setup(OtherGame game)
	{
		this._game = game;
		// Update is called directly so the icon changes now rather than on the next frame.
		this.Update();
	}

	private void Update()
	{
		if (this._icon != null)
		{
			this._icon.sprite = ((this._game != null) ? this._game.Icon : null);
			this._icon.enabled = (this._game != null && this._game.Icon != null);
		}
	}
}
