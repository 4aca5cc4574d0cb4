using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Set summary totalling earned stars and completed achievements over all levels of the set chosen
/// in the Inspector.
/// </summary>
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
		int num = 0;
		int num2 = 0;
		for (int i = 0; i < LevelStorage.Sets[this._set].Levels.Count; i++)
		{
			LevelModel levelModel = LevelStorage.Sets[this._set].Levels[i];
			LevelScores scores = DataStorage.Player.GetScores(levelModel.Name);
			int scores2 = scores.Scores;
			// Levels with no score add nothing, even if a star was rewarded.
			if (scores2 > 0)
			{
				if (scores.Rewarded[0] || scores2 >= levelModel.Star1)
				{
					num2++;
				}
				if (scores.Rewarded[1] || scores2 >= levelModel.Star2)
				{
					num2++;
				}
				if (scores.Rewarded[2] || scores2 >= levelModel.Star3)
				{
					num2++;
				}
				if (DataStorage.Player.GetScores(levelModel.Name).IsComplete)
				{
					num++;
				}
			}
		}
		this._achievs.text = num.ToString();
		this._stars.text = num2.ToString();
	}
}
