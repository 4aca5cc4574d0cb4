/*
 * Final result screen. On show it prints the score and the coins picked up, credits those coins to
 * the player, sets a five-step progress bar from a PlayerPrefs counter, hides the banner and
 * requests an interstitial. A rewarded video behind btn_reward pays the Gold bonus, four times
 * over when the subscription pref is set. It also advances the counter and pays 5 jems every fifth
 * time. The other buttons restart, go home, move on to the next level or share a screenshot.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

class NodeEndResult : GuiScreen
{
    private Text _score;
    private Text _coins;
    private Text _reward;
    private Button _btnReward;
    private Slider _progress;

    /// <summary>
    /// Holds the coin count from before TakedCoins is zeroed, so the reward can show the run's
    /// total.
    /// </summary>
    private int _taked;
    private const int MinGold =30;

    protected override void OnStart()
    {
        base.OnStart();
        _score = GetChild<Text>("txt_scores_val");
        _coins = GetChild<Text>("txt_coin_val");
        _reward = GetChild<Text>("txt_reward");
        _btnReward = GetChild<Button>("btn_reward");
        _progress = GetChild<Slider>("progressBack");
    }

    /// <summary>
    /// The video bonus, shown on the label and paid by the button: coins equal to blocks, capped
    /// at 1000 and raised to at least 30. Only an ArcadeController run has blocks; other runs get
    /// the minimum. For example, 1500 blocks give 1000 and 20 blocks give 30.
    /// </summary>
    private int Gold
    {
        get
        {
            int gold = Mathf.Min((GameContext.Controller as ArcadeController)?.Blocks ?? 0, 1000);
            return gold > MinGold ? gold : MinGold;
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        _score.text = GameData.Scores.ToString();
        _coins.text = GameData.TakedCoins.ToString();
        _taked = GameData.TakedCoins;
        _btnReward.gameObject.SetActive(true);
        int gold = Gold;
        _reward.text = Helper.Signed(gold);
        // With TaldaTo_Subscribe at 1, the label shows the 4x multiplier that the reward callback
        // applies.
        if (PlayerPrefs.GetInt("TaldaTo_Subscribe", 0) == 1)
        {
            _reward.text = Helper.Signed(gold) + " x 4";
        }

        DataStorage.Player.GainReward(ResType.Coin, GameData.TakedCoins, GameData.IsSurvive ? ResPlace.Level : ResPlace.Arcade);
        GameData.TakedCoins = 0;
        Saver.DoSave();

        // The counter runs from 0 to 4. At 0 the bar shows a sliver of 0.1 instead of nothing;
        // otherwise each step fills 0.2, so 3 gives 0.6.
        int cur = PlayerPrefs.GetInt("TaldaTo_End_Count", 0);
        if (cur == 0)
        {
            _progress.value = 0.1f;
        }
        else
        {

            _progress.value = cur * 0.2f;
        }


        AdsManager.HideBanner();
        TaldaTo.instance.interstitialShow();
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_restart")
        {
            DelayedHideNode();
            Parent.DelayedHideNode();
            (Parent.Parent as GameWnd).OnLoose(LooseItemType.Restart);
            if (!DataStorage.Player.OffAdv) AdsManager.ShowBanner();
        }
        else
            if (btn == "btn_close" || btn == "btn_home")
        {
            InterimContext.LoadScene("menu");
        }
        else if (btn == "btn_next")
        {
            InterimContext.LoadScene("menu");

            // Moves on only when the set has another level. With 5 levels, level 3 becomes 4, but
            // level 4 stays.
            if (GameData.Level + 1 < LevelStorage.Sets[GameData.Set].Levels.Count)
            {
                GameData.Level++;
                InterimContext.LoadScene("runner");
            }

        }
        else
            if (btn == "btn_share")
        {
             Helper.ShareScreen("");
        }
        else if (btn == "btn_reward")
        {
            Action onComplete = () =>
            {
                int jem_count = 0;
                int cur = PlayerPrefs.GetInt("TaldaTo_End_Count", 0);
                cur = cur + 1;
                // The fifth watched video pays 5 jems and resets the counter to 0.
                if (cur >= 5)
                {
                    jem_count = 5;
                    DataStorage.Player.GainReward(ResType.Jem, jem_count, ResPlace.EndAds);
                    cur = 0;
                }


                PlayerPrefs.SetInt("TaldaTo_End_Count", cur);

                if (cur == 0)
                {
                    _progress.value = 0.1f;
                }
                else
                {

                    _progress.value = cur * 0.2f;
                }

                int gold = Gold;
                if (PlayerPrefs.GetInt("TaldaTo_Subscribe", 0) == 1)
                {
                    gold = gold * 4;
                }

                // For example, a Gold of 30 with the subscription becomes 120, and with 15 coins
                // taken the label reads 135.
                _coins.text = (gold + _taked).ToString();

                DataStorage.Player.GainReward(ResType.Coin, gold, ResPlace.EndAds);
                Saver.DoSave();

                Manager.SwitchScreen("message_reward " + gold + "," + jem_count);
                // Hiding the button allows one reward per show; OnShow makes it active again.
                _btnReward.gameObject.SetActive(false);
                
            };
            Action onSkipped = () =>
            {
            };

            PrileTor.instance.ShowVideo(onComplete, onSkipped, "视频");
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }
}
