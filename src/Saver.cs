using System.Collections.Generic;
using UnityEngine;
using utils;

/// <summary>
/// Keeps one JSON document in PlayerPrefs with one node per wanter, named by its WanterName.
/// </summary>
class Saver
{
	private const string PrefsKey = "save";

	public static Saver Instance { get; private set; }

	private readonly List<IWantSave> _wanters = new List<IWantSave>();
	/// <summary>
	/// The saved document; null until Load has run, so earlier saves can't overwrite it with defaults.
	/// </summary>
	private JSONNode _data;

	public Saver()
	{
		Instance = this;
	}

	public void AddWanter(IWantSave wanter)
	{
		_wanters.Add(wanter);
		if (_data != null)
		{
			LoadWanter(wanter);
		}
	}

	/// <summary>
	/// Every wanter loads, with an empty object when nothing is saved for it.
	/// </summary>
	public void Load()
	{
		var text = PlayerPrefs.GetString(PrefsKey, "");
		_data = text == "" ? new JSONClass() : JSON.Parse(text);
		foreach (var wanter in _wanters)
		{
			LoadWanter(wanter);
		}
	}

	private void LoadWanter(IWantSave wanter)
	{
		wanter.Load(_data[wanter.WanterName] ?? new JSONClass());
	}

	public static void DoSave()
	{
		if (Instance == null || Instance._data == null)
		{
			return;
		}
		foreach (var wanter in Instance._wanters)
		{
			var node = new JSONClass();
			wanter.Save(node);
			Instance._data.Add(wanter.WanterName, node);
		}
		PlayerPrefs.SetString(PrefsKey, Instance._data.ToString());
		PlayerPrefs.Save();
	}
}
