/*
 * Fetches the other-games list, picking an iOS query on iPhone, and on success hands the games
 * array to DataStorage before base completion; construction marks the command repeating.
 */
using LitJson;
using UnityEngine;
using utils;

class CmdOther : NetGetCommand
{
	public CmdOther()
	{
		Repeat = true;
	}

	protected override string GetUrl()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return string.Format("bp?w=other_ios&vid=unknown");
		}
		else
		{
			return string.Format("bp?w=other&vid=unknown");
		}
	}

	protected override void OnComplete()
	{
		if (Success)
		{
			var data = Payload.GetArray("games");
			DataStorage.LoadOtherGames(data);
		}
		base.OnComplete();
	}
}
