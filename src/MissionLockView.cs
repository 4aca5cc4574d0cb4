using UnityEngine;
using UnityEngine.UI;

class MissionLockView: ExtMonoBeh
{
	[SerializeField]
	GameObject _required;
	Image _rewardRibbon;
	Image _numberRibbon;
	Text _number;
	MissionRewardView _reward;
	Text _requireStars;
	Image _lock;

	void Awake()
	{
		_rewardRibbon = GetChild<Image>("reward");
		_numberRibbon = GetChild<Image>("number");
		_number = GetChild<Text>("txt_number");
		_reward = GetChild<MissionRewardView>("reward");
		_requireStars = GetChild<Text>("txt_stars_val");
		_lock = GetChild<Image>("lock");
	}
	
	/// <summary>
	/// As in the current view, the required marker shows while the player has fewer stars than
	/// needed; the lock is shown otherwise.
	/// </summary>
	public void Setup(ALevelModel level)
	{
		_rewardRibbon.gameObject.SetActive(!string.IsNullOrEmpty(level.Reward));
		_numberRibbon.gameObject.SetActive(string.IsNullOrEmpty(level.Reward));
		_number.text = level.Name;
		_required.SetActive(level.ReqStars > 0 && level.ReqStars > DataStorage.Player.ALevelStars);
		_requireStars.text = level.ReqStars.ToString();
		_lock.gameObject.SetActive(!_required.activeSelf);
		_reward.Setup(level);
	}
}
