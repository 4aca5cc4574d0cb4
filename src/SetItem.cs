/*
 * Totals the stars and completed achievements over every level of the serialized set _set and
 * shows both counts.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

internal class SetItem : ExtMonoBeh
{
	[SerializeField]
	private int _set;

	private Text _achievs;

	private Text _stars;

	private void Awake()
	{
		this._achievs = base.GetChild<Text>("txt_set_achiv");
		this._stars = base.GetChild<Text>("txt_set_stars");
	}

	public void Setup()
	{
		int achievCount = 0;
		int starCount = 0;
		for (int i = 0; i < LevelStorage.Sets[this._set].Levels.Count; i++)
		{
			LevelModel levelModel = LevelStorage.Sets[this._set].Levels[i];
			LevelScores scores = DataStorage.Player.GetScores(levelModel.Name);
			int score = scores.Scores;
			// Levels with zero score add nothing. Each star counts when rewarded or reached: Star1
			// 100, Star2 250, Star3 400 and score 300 give 2 stars.
			if (score > 0)
			{
				if (scores.Rewarded[0] || score >= levelModel.Star1)
				{
					starCount++;
				}
				if (scores.Rewarded[1] || score >= levelModel.Star2)
				{
					starCount++;
				}
				if (scores.Rewarded[2] || score >= levelModel.Star3)
				{
					starCount++;
				}
				if (DataStorage.Player.GetScores(levelModel.Name).IsComplete)
				{
					achievCount++;
				}
			}
		}
		this._achievs.text = achievCount.ToString();
		this._stars.text = starCount.ToString();
	}
}
