/*
 * Shows one news entry read from a JSON node, with its caption, localized description and an icon
 * downloaded in the background, and opens the entry's market link when the play button is clicked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using utils;

internal class NewsItem : ExtMonoBeh
{
	private Text _caption;

	private Text _desc;

	private Image _icon;

	private string _marketUrl;

	private void Awake()
	{
		this._caption = base.GetChild<Text>("txt_caption");
		this._desc = base.GetChild<Text>("txt_desc");
		this._icon = base.GetChild<Image>("icon");
		UnityEngine.UI.Button child = base.GetChild<UnityEngine.UI.Button>("btn_play");
		child.onClick.AddListener(this.OnPlayClick);
	}

	private void OnPlayClick()
	{
		Application.OpenURL(this._marketUrl);
	}

	public void Setup(JSONNode data)
	{
		// The icon stays hidden until LoadIcon has turned the download into a sprite.
		this._icon.enabled = false;
		base.StartCoroutine(this.LoadIcon("http://news-host.example/" + data.GetKey("icon", "")));
		this._caption.text = data.GetKey("title", "");
		// Russian selects the "ru" description; every other language uses "en".
		if (Lang.Instance.CurLang == SystemLanguage.Russian)
		{
			this._desc.text = data["desc"].GetKey("ru", "");
		}
		else
		{
			this._desc.text = data["desc"].GetKey("en", "");
		}
		this._marketUrl = data.GetKey("market", "");
	}

	private IEnumerator LoadIcon(string url)
	{
		using WWW www = new WWW(url);
		yield return www;
		Texture2D texture = www.texture;
		// The sprite covers the whole downloaded texture, with its pivot at the centre.
		this._icon.sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		this._icon.enabled = true;
		yield break;
	}
}
