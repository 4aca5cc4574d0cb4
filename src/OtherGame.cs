/*
 * Describes a listed game and loads its icon from a URL with backslashes removed; Icon is set only
 * when the download returns a texture.
 */
using System.Collections;
using UnityEngine;

internal class OtherGame
{
	public Sprite Icon;
	public string Url;
	public string Name;

	public IEnumerator LoadPictureEnumerator(string url)
	{
		url = Helper.RemoveAll(url, '\\');

		Helper.Log(url);

		using WWW www = new WWW(url);
		yield return www;

		if (string.IsNullOrEmpty(www.error))
		{
			Texture2D tex = www.texture;
			if (tex != null)
			{
				Icon = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
			}
		}
	}
}
