/*
 * Grants the current arcade mission's one-time reward when shown. It reveals either the coin or
 * the gem node, credits the player and marks the mission's scores as rewarded, then saves. The
 * next button returns to the missions list in the menu scene.
 */
using UnityEngine.UI;

class ALevelRewardWnd : GuiScreen
{
    private Text _jemReward;
    private Text _coinReward;

    protected override void OnStart()
    {
        base.OnStart();

        _jemReward = GetChild<Text>("txt_reward_jem");
        _coinReward = GetChild<Text>("txt_reward_coin");
    }

    protected override void OnShow()
    {
        base.OnShow();

        HideNodes();

        // Any reward value other than "coin" takes the gem branch, including null or empty.
        if (GameData.ArcadeMission.Reward == "coin")
        {
            ShowNode("coin");
            _coinReward.text = "+" + GameData.ArcadeMission.RewardVal;
            DataStorage.Player.GainReward(ResType.Coin, GameData.ArcadeMission.RewardVal, ResPlace.Stars);
        }
        else
        {
            ShowNode("jem");
            _jemReward.text = "+" + GameData.ArcadeMission.RewardVal;
            DataStorage.Player.GainReward(ResType.Jem, GameData.ArcadeMission.RewardVal, ResPlace.Stars);
        }

        DataStorage.Player.GetAScores(GameData.ArcadeMission.Name).Rewarded = true;

        Saver.DoSave();
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_next")
        {
            MenuContext.ReturnScreen = "missions";
            InterimContext.LoadScene("menu");
        }
        else base.OnBtnClick(btn, action);
    }
}
