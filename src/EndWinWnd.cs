/*
 * Runs the level-won screen. OnShow logs a "win_" analytics event, then fills the score and the
 * achievement icon, which is grayed until complete. It then draws three partly filled stars for
 * this run. Each star threshold pays its bonus coins only once, marked through
 * levelScores.Rewarded. Race coins and star coins are credited separately before saving, then the
 * best-score stars are drawn and Next is enabled while a level remains. Buttons restart, return to
 * the menu, load the next level, or play a video worth 5 coins.
 */
using System;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Stores;

class EndWinWnd : GuiScreen
{
    private GameObject _btnAdv;
    private GameObject _btnNext;

    private Text _topScore;
    private Text _score;
    private Text _coins;
	private Text _advCoins;
    private Text _achievVal;
    private Image _achievIcon;
    private Text _ribbon;
    private Material _grayscale;

    /// <summary>
    /// Index 0 to 2 match children "star0" to "star2" and "best_star0" to "best_star2", and the
    /// three star thresholds of the level.
    /// </summary>
    private readonly Image[] _stars = new Image[3]; 
    private readonly Image[] _topStars = new Image[3];

    protected override void OnStart()
    {
        base.OnStart();

        _topScore = GetChild<Text>("txt_best_val");
        _score = GetChild<Text>("txt_scores_val");
        _coins = GetChild<Text>("txt_reward_val");
        _btnAdv = GetChild<Button>("btn_adv").gameObject;
        _btnNext = GetChild<Button>("btn_next").gameObject;
		_advCoins = GetChild<Text>("txt_coin_adv");
        _achievVal = GetChild<Text>("txt_achiv_val");
        _achievIcon = GetChild<Image>("icon_achiv");
        _ribbon = GetChild<Text>("txt_ribbon");

        for (int i = 0; i < _stars.Length; i++)
        {
            _stars[i] = GetChild<Image>("star" + i);
            _topStars[i] = GetChild<Image>("best_star" + i);
        }

        _btnAdv.SetActive(true);
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if ("btn_restart" == btn)
        {
            GameContext.Controller.Setup(GameContext.Instance.Level, DataStorage.Flyers[DataStorage.Player.Flyer]);

            Manager.MoveScreenBack("");
        }
        else if ("btn_close" == btn)
        {
            InterimContext.LoadScene("menu");
        }
        else if ("btn_next" == btn)
        {
            // The menu scene is requested first; the runner scene is requested only when another
            // level follows in the set.
            InterimContext.LoadScene("menu");

            // Level is zero-based here (the ribbon shows Level + 1), so the next level is only
            // loaded while one exists after it in the set.
            if (GameData.Level + 1 < LevelStorage.Sets[GameData.Set].Levels.Count)
            {
                GameData.Level++;
                InterimContext.LoadScene("runner");
            }
        }
        else if ("btn_adv" == btn)
        {
            Action cb_success = () =>
            {
                // The 5 coins match the "+5" label that OnShow writes.
                DataStorage.Player.GainReward(ResType.Coin, 5, ResPlace.Ads);
                Saver.DoSave();

                // Hiding the button's parent container stops a second video claim while this
                // screen is up.
                _btnAdv.transform.parent.gameObject.SetActive(false);
            };

            Action cb_skip = () => { };

            PrileTor.instance.ShowVideo(cb_success, cb_skip, "视频");
        }
        else if ("btn_share" == btn)
        {
            Helper.ShareScreen("");
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }

    protected override void OnShow()
    {
        base.OnShow();

        LevelModel level = GameData.LevelData;

        if (level != null)
        {
            Analytics.CustomEvent(("win_" + level.Name));

            GameContext.Instance.SwitchMusic(false);

            _ribbon.text = string.Format(Lang.Get("txt_win"), Lang.Get(GameData.SetData.Name), (GameData.Level + 1));

            LevelScores levelScores = DataStorage.Player.GetScores(level.Name);

            _achievIcon.sprite = ResStorage.GetSprite("icons/achievs/" + level.Achiev);
            _achievVal.text = Mathf.RoundToInt(levelScores.Achiev) + "/" + level.AchievVal;

            // The icon's starting material is kept the first time and reused as the gray look;
            // setting null restores the default material.
            if (_grayscale == null)
            {
                _grayscale = _achievIcon.material;
            }

            bool isComplete = levelScores.IsComplete;

            _achievIcon.material = isComplete ? null : _grayscale;

            _score.text = GameData.Scores.ToString();
            _topScore.text = DataStorage.Player.GetScores(level.Name).Scores.ToString();

            if (_advCoins != null)
            {
                _advCoins.text = "+5";
            }

            int score = GameData.Scores;

            // With thresholds 100, 200 and 400 and a score of 250, star 0 fills at 2.5, star 1 at
            // 1.5 and star 2 at 0.25; Unity's Image clamps fill to 0..1, so two stars are full and
            // the third is a quarter full.
            _stars[0].enabled = score > 0;
            _stars[0].fillAmount = (float)score / level.Star1;

            _stars[1].enabled = score > 0 && score >= level.Star1;
            _stars[1].fillAmount = (float)(score - level.Star1) / (level.Star2 - level.Star1);

            _stars[2].enabled = score > 0 && score >= level.Star2;
            _stars[2].fillAmount = (float)(score - level.Star2) / (level.Star3 - level.Star2);

            int coins = GameData.TakedCoins;

            // The Rewarded flags stop a replay from paying the same star bonus twice; reaching a
            // higher threshold later pays only that new star.
            if (score >= level.Star1 && !levelScores.Rewarded[0])
            {
                levelScores.Rewarded[0] = true;
                coins += DataStorage.Params.StarReward[0];
            }

            if (score >= level.Star2 && !levelScores.Rewarded[1])
            {
                levelScores.Rewarded[1] = true;
                coins += DataStorage.Params.StarReward[1];
            }

            if (score >= level.Star3 && !levelScores.Rewarded[2])
            {
                levelScores.Rewarded[2] = true;
                coins += DataStorage.Params.StarReward[2];
            }

            _coins.text = coins.ToString();

            // Collected coins and star bonuses are credited under separate reward places; their
            // sum matches the label above.
            DataStorage.Player.GainReward(ResType.Coin, GameData.TakedCoins, ResPlace.Race);
            DataStorage.Player.GainReward(ResType.Coin, coins - GameData.TakedCoins, ResPlace.Stars);

            // Resetting the collected coins stops a later show of this screen from crediting them
            // again.
            GameData.TakedCoins = 0;

            Saver.DoSave();

            score = levelScores.Scores;

            _topStars[0].enabled = score > 0;
            // Stars already rewarded draw full whatever the stored score is; the others fill from
            // the stored best score in the same way as above.
            _topStars[0].fillAmount = levelScores.Rewarded[0] ? 1 : (float)score / level.Star1;

            _topStars[1].enabled = levelScores.Rewarded[1] || score > 0 && score >= level.Star1;
            _topStars[1].fillAmount = levelScores.Rewarded[1] ? 1 : (float)(score - level.Star1) / (level.Star2 - level.Star1);

            _topStars[2].enabled = levelScores.Rewarded[2] || score > 0 && score >= level.Star2;
            _topStars[2].fillAmount = levelScores.Rewarded[2] ? 1 : (float)(score - level.Star2) / (level.Star3 - level.Star2);

            // Uses the same zero-based rule as btn_next, so the button is hidden on the last level
            // of the set.
            _btnNext.SetActive(GameData.Level + 1 < LevelStorage.Sets[GameData.Set].Levels.Count);
        }
        else
        {
            _btnNext.SetActive(false);
        }
    }

}
