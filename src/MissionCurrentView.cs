/*
 * Fills a current mission entry from a level: the reward ribbon or the number ribbon, the level
 * name, the star requirement and the reward view. The requirement marker shows when the level
 * needs stars and the player has fewer, for example 12 needed with 9 held; CanPlay reads that
 * marker, so the play button is then hidden.
 */
using UnityEngine;
using UnityEngine.UI;

class MissionCurrentView: ExtMonoBeh
{
	[SerializeField]
	GameObject _required;
	Image _rewardRibbon;
	Image _numberRibbon;
	Text _number;
	MissionRewardView _reward;
	Text _requireStars;
	Button _btnPlay;

	void Awake()
	{
		_rewardRibbon = GetChild<Image>("reward");
		_numberRibbon = GetChild<Image>("number");
		_number = GetChild<Text>("txt_number");
		_reward = GetChild<MissionRewardView>("reward");
		_requireStars = GetChild<Text>("txt_stars_val");
		_btnPlay = GetChild<Button>("btn_play");
	}
	
	public void Setup(ALevelModel level)
	{
		_rewardRibbon.gameObject.SetActive(!string.IsNullOrEmpty(level.Reward));
		_numberRibbon.gameObject.SetActive(string.IsNullOrEmpty(level.Reward));
		_number.text = level.Name;
		_required.SetActive(level.ReqStars > 0 && level.ReqStars > DataStorage.Player.ALevelStars);
		_requireStars.text = level.ReqStars.ToString();
		_btnPlay.gameObject.SetActive(CanPlay);
		_reward.Setup(level);
	}

	public bool CanPlay {
		get {
			return !_required.activeSelf;
		}
	}
}
