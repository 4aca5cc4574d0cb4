/*
 * Fills an unlocked mission entry: the reward ribbon when the level has a reward and the number
 * ribbon otherwise, the level name, and the nested reward view.
 */
using UnityEngine;
using UnityEngine.UI;

class MissionUnlockView: ExtMonoBeh
{
	Image _rewardRibbon;
	Image _numberRibbon;
	Text _number;
	MissionRewardView _reward;

	void Awake()
	{
		_rewardRibbon = GetChild<Image>("reward");
		_numberRibbon = GetChild<Image>("number");
		_number = GetChild<Text>("txt_number");
		_reward = GetChild<MissionRewardView>("reward");
	}
	
	public void Setup(ALevelModel level)
	{
		_rewardRibbon.gameObject.SetActive(!string.IsNullOrEmpty(level.Reward));
		_numberRibbon.gameObject.SetActive(string.IsNullOrEmpty(level.Reward));
		_number.text = level.Name;
		_reward.Setup(level);
	}
}
