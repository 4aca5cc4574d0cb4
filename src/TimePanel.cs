/*
 * Writes the game controller's current time into the txt_time label on every frame.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

internal class TimePanel : ExtMonoBeh
{
	private Text _val;

	private void Awake()
	{
		this._val = base.GetChild<Text>("txt_time");
	}

	private void Update()
	{
		this._val.text = GameContext.Controller.GetCurTime().ToString();
	}
}
