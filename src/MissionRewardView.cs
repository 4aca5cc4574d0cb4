/*
 * Shows a level's reward, with a fly, coin or jem icon chosen by the Reward string and stars when
 * it is empty, and, when star icons exist, the player's stars and percent progress for that level.
 */
using UnityEngine;
using UnityEngine.UI;

class MissionRewardView: ExtMonoBeh
{
	[SerializeField]
	GameObject _fly;
	[SerializeField]
	GameObject _coins;
	[SerializeField]
	GameObject _jem;
	[SerializeField]
	GameObject _stars;

	Image _flyIcon;
	Text _coinsVal;
	Text _jemsVal;
	readonly Image[] _starIcons = new Image[3];
	Text _scores;
	Image _picDone;

	void Awake()
	{
		_flyIcon = GetChild<Image>("fly_icon");
		_coinsVal = GetChild<Text>("txt_res_coin_val");
		_jemsVal = GetChild<Text>("txt_res_jem_val");
		for (var i = 0; i < _starIcons.Length; i++) {
			_starIcons[i] = GetChild<Image>("star" + i);	
		}
		_scores = GetChild<Text>("txt_progress");
		_picDone = GetChild<Image>("pic_done");
	}
	
	public void Setup(ALevelModel level)
	{
		_fly.SetActive(level.Reward == "fly");
		_coins.SetActive(level.Reward == "coin");
		_jem.SetActive(level.Reward == "jem");
		_stars.SetActive(string.IsNullOrEmpty(level.Reward));
		_jemsVal.text = level.RewardVal.ToString();
		_coinsVal.text = level.RewardVal.ToString();

		// Only star0 is checked, so the whole star block runs only in layouts that have star
		// icons.
		if (_starIcons[0] != null) {
			var lvlScs = DataStorage.Player.GetAScores(level.Name);
			_starIcons[0].enabled = level.Star1 <= lvlScs.Scores;
			_starIcons[1].enabled = level.Star2 <= lvlScs.Scores;
			_starIcons[2].enabled = level.Star3 <= lvlScs.Scores;

			// Progress toward the third star, clamped to 0..100: 150 scored of 200 shows 75%, and
			// 260 scored shows 100%.
			var prog = lvlScs.Scores * 100 / level.Star3;
			if (prog < 0)
				prog = 0;
			if (prog > 100)
				prog = 100;

			_scores.text = prog + "%";
			_picDone.gameObject.SetActive(level.Star3 <= lvlScs.Scores);
		}
	}
}
