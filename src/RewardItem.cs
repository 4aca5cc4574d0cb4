/*
 * Displays a reward amount as text in its txt_reward_val child label.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

internal class RewardItem : ExtMonoBeh
{
	private Text _count;

	private void Awake()
	{
		this._count = base.GetChild<Text>("txt_reward_val");
	}

	public void Setup(int val)
	{
		this._count.text = val.ToString();
	}
}
