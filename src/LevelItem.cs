/*
 * Fills one level tile: Setup locks the level while the previous level of the current set has zero
 * score, and otherwise shows its star fills, achievement icon, progress and score. Play and
 * achievement clicks go out through OnPlay and OnAchiev with the zero-based index num minus 1, so
 * both must be assigned before any click.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

internal class LevelItem : ExtMonoBeh
{
	public UnityAction<int> OnPlay;

	public UnityAction<int> OnAchiev;

	private Image _lock;

	private Image _unlock;

	private UnityEngine.UI.Button _play;

	private UnityEngine.UI.Button _achiev;

	private Text _number;

	private Image[] _stars = new Image[3];

	private Material _grayscale;

	private int _num;

	private void Awake()
	{
		this._lock = base.GetChild<Image>("lock");
		this._play = base.GetChild<UnityEngine.UI.Button>("btn_play");
		this._achiev = base.GetChild<UnityEngine.UI.Button>("btn_achiv");
		this._stars[0] = base.GetChild<Image>("star0");
		this._stars[1] = base.GetChild<Image>("star1");
		this._stars[2] = base.GetChild<Image>("star2");
		this._unlock = base.GetChild<Image>("unlock");
		this._play.onClick.AddListener(this.OnItemClick);
		this._achiev.onClick.AddListener(this.OnAchievClick);
	}

	private void OnItemClick()
	{
		this.OnPlay(this._num - 1);
	}

	private void OnAchievClick()
	{
		this.OnAchiev(this._num - 1);
	}

	public void Setup(LevelModel level, int num)
	{
		this._num = num;
		int score = 0;
		// num is one-based, so the previous level sits at index num minus 2; for num 3 that is
		// index 1, and level 1 has no predecessor and is never locked.
		LevelModel prevLevel = (this._num > 1) ? LevelStorage.Sets[GameData.Set].Levels[this._num - 2] : null;
		bool isLocked = prevLevel != null && DataStorage.Player.GetScores(prevLevel.Name).Scores == 0;
		this._lock.gameObject.SetActive(isLocked);
		this._unlock.gameObject.SetActive(!isLocked);
		if (!isLocked)
		{
			LevelScores scores = DataStorage.Player.GetScores(level.Name);
			score = scores.Scores;
			this._stars[0].enabled = (score > 0);
			// Each star fills over its own score band: with Star1 100, Star2 250 and score 175,
			// star 0 gets 1.75, which the Image shows as full, star 1 gets 75/150 = 0.5, and star
			// 2 stays hidden. A rewarded star gets fill 1.
			this._stars[0].fillAmount = (scores.Rewarded[0] ? 1f : ((float)score / level.Star1));
			this._stars[1].enabled = (scores.Rewarded[1] || (score > 0 && score >= level.Star1));
			this._stars[1].fillAmount = (scores.Rewarded[1] ? 1f : ((float)(score - level.Star1) / (level.Star2 - level.Star1)));
			this._stars[2].enabled = (scores.Rewarded[2] || (score > 0 && score >= level.Star2));
			this._stars[2].fillAmount = (scores.Rewarded[2] ? 1f : ((float)(score - level.Star2) / (level.Star3 - level.Star2)));
		}
		this._number = Helper.GetChild<Text>(isLocked ? this._lock.gameObject : this._unlock.gameObject, "txt_number");
		this._number.text = num.ToString();
		if (!isLocked)
		{
			Image icon = Helper.GetChild<Image>(this._unlock.gameObject, "icon");
			// The icon's material is captured once, before any assignment below, so a completed
			// level can set null and a later Setup of an incomplete level can restore the captured
			// material.
			if (this._grayscale == null)
			{
				this._grayscale = icon.material;
			}
			Text achievText = Helper.GetChild<Text>(this._unlock.gameObject, "txt_achiv");
			icon.sprite = ResStorage.GetSprite("icons/achievs/" + level.Achiev);
			achievText.text = Mathf.RoundToInt(DataStorage.Player.GetScores(level.Name).Achiev) + "/" + level.AchievVal;
			bool isComplete = DataStorage.Player.GetScores(level.Name).IsComplete;
			icon.material = (isComplete ? null : this._grayscale);
			Helper.GetChild<Text>(this._unlock.gameObject, "txt_val_score").text = score.ToString();
		}
	}
}
