/*
 * Requests the top100 endpoint through NetGetCommand, then walks the payload's top100 array and
 * invokes the optional callback; a null payload returns before the callback.
 */
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using utils;

class CmdLogin : NetGetCommand
{
	UnityAction _cb;

	public CmdLogin(UnityAction cb = null)
	{
		_cb = cb;
	}

	protected override string GetUrl()
	{
		return "top100";
	}

	protected override void OnComplete()
	{
		base.OnComplete();
		if (Payload == null)
		{
			return;
		}
		var top = Payload.GetArray("top100");
		for (int i = 0; i < top.Count; i++)
		{
			var r = top[i];
			var vid = r.GetKey("vid");
		}
		_cb?.Invoke();
	}
}
