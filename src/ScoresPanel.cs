/*
 * Counts the displayed score up toward GameContext's current score a little each frame.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

internal class ScoresPanel : ExtMonoBeh
{
	private Text _val;

	private int _curScores;

	private void Awake()
	{
		this._val = base.GetChild<Text>("txt_score");
	}

	private void Update()
	{
		if (GameContext.Instance.CurScores > this._curScores)
		{
			float next = Mathf.Lerp(this._curScores, GameContext.Instance.CurScores, 1f * Time.deltaTime);
			// Rounding can stall small steps, so the value then rises by 1: from 0 toward 10 with
			// deltaTime 0.016, next is 0.16 and the shown value becomes 1.
			if (Mathf.RoundToInt(next) == this._curScores)
			{
				this._curScores++;
			}
			else
			{
				this._curScores = Mathf.RoundToInt(next);
			}
			this._val.text = this._curScores.ToString();
		}
	}

	public void Reset()
	{
		this._curScores = 0;
		this._val.text = "0";
	}
}
