/*
 * Saveable singleton of sound, music and notification toggles under the "options" key; language is
 * restored into and read from Lang alongside them, so Lang.Instance must exist first.
 */
using LitJson;
using UnityEngine;
using utils;

public class Options : IWantSave
{
	public static Options Instance { get; private set; }

	public bool SoundsOn = true;
	public bool MusicOn = true;
	public bool NotifsOn = true;

	public Options()
	{
		Instance = this;
		WanterName = "options";
	}

	public override void Load(JSONNode data)
	{
		SoundsOn = data.GetBool("sound", true);
		MusicOn = data.GetBool("music", true);
		NotifsOn = data.GetBool("notifs", true);

		// A save without a language falls back to the device's system language.
		var curLang = data.GetEnum("lang", Application.systemLanguage);
		Lang.Instance.SetLang(curLang);
	}

	public override void Save(JSONNode data)
	{
		data.Add("sound", SoundsOn);
		data.Add("music", MusicOn);
		data.Add("notifs", NotifsOn);
		data.Add("lang", Lang.Instance.CurLang.ToString());
	}
}
