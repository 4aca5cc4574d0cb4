using System;
using UnityEngine;
using utils;

/// <summary>
/// Text tables, one flat JSON object per language in Resources/lang. A language without a table
/// reads English; a key missing from the table reads as the key itself.
/// </summary>
class Lang
{
	private static readonly SystemLanguage[] Langs =
	{
		SystemLanguage.English, SystemLanguage.Russian, SystemLanguage.French, SystemLanguage.German,
		SystemLanguage.Italian, SystemLanguage.Japanese, SystemLanguage.Chinese
	};

	private JSONNode _table;

	public static Lang Instance { get; private set; }

	public SystemLanguage CurLang { get; private set; }

	public Lang()
	{
		Instance = this;
	}

	public void Load()
	{
		SetLang(Application.systemLanguage);
	}

	public void SetLang(SystemLanguage lang)
	{
		if (lang == SystemLanguage.ChineseSimplified || lang == SystemLanguage.ChineseTraditional)
		{
			lang = SystemLanguage.Chinese;
		}
		else if (Array.IndexOf(Langs, lang) < 0)
		{
			lang = SystemLanguage.English;
		}

		CurLang = lang;
		_table = JSON.Parse(Resources.Load<TextAsset>("lang/" + lang).text);
	}

	public static string Get(string key)
	{
		if (Instance == null)
		{
			return key;
		}
		return Instance._table.GetKey(key, key);
	}
}
