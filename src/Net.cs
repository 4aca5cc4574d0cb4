using System;
using System.Collections;
using UnityEngine;
using utils;

/// <summary>
/// Sends GET requests to the game server through WWW. The server address is the GAME_SERVER_URL
/// setting; the answer is parsed as JSON and handed to the callback, null on error.
/// </summary>
class Net : MonoBehaviour
{
	private static Net _instance;

	private void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// Args come as "&amp;k=v…"; a command without its own query gets them after '?' instead of the
	/// first '&amp;'. Without a Net object the request is dropped and the callback gets null.
	/// </summary>
	public static void Request(string cmd, Action<JSONNode> onResult, string args)
	{
		if (!string.IsNullOrEmpty(args) && cmd.IndexOf('?') < 0)
		{
			args = "?" + args.Substring(args.StartsWith("&") ? 1 : 0);
		}

		if (_instance == null)
		{
			onResult?.Invoke(null);
			return;
		}

		string host = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8800/";
		_instance.StartCoroutine(_instance.Get(host + cmd + args, onResult));
	}

	private IEnumerator Get(string url, Action<JSONNode> onResult)
	{
		WWW www = new WWW(url);
		yield return www;
		JSONNode data = string.IsNullOrEmpty(www.error) ? JSON.Parse(www.text) : null;
		onResult?.Invoke(data);
	}
}
