/*
 * Shows four achievement tracks; each has a stage index in Player.Achieve and thresholds and gem
 * rewards in Params.Achieve. On show it measures each track's count: levels with scores, arcade
 * stars, best arcade score and the stored video count. It then shows the current stage's target
 * and reward and enables the claim button once the count meets it. Claiming pays that stage's
 * gems, advances the stage, saves, and redraws from the message callback.
 */
using UnityEngine;
using UnityEngine.UI;

class AchieveWnd : GuiScreen
{
    private readonly Text[] _messages = new Text[4];
    private readonly Text[] _rewards = new Text[4];
    private readonly Text[] _rewards_dis = new Text[4];
    private readonly Button[] _btnrewards = new Button[4];
    private readonly Image[] _btnrewards_dis = new Image[4];

    /// <summary>
    /// Per-track counts, indexed like the UI arrays and the achievement params.
    /// </summary>
    private int[] _nAchCount = new int[4];

    protected override void OnStart()
    {
        base.OnStart();
        for (int i=0; i<4; i++)
        {
            _messages[i] = GetChild<Text>("txt_achieve" + (i+1));
            _rewards[i] = GetChild<Text>("txt_reward" + (i+1));
            _rewards_dis[i] = GetChild<Text>("txt_reward" + (i+1) + "_dis");
            _btnrewards[i] = GetChild<Button>("btn_achieve" + (i+1));
            _btnrewards_dis[i] = GetChild<Image>("btn_achieve" + (i+1) + "_dis");
        }
        
    }

    protected override void OnShow()
    {
        base.OnShow();

        int ALevelScore = 0;
        for (int m=0; m<ALevelStorage.Levels.Count; m++)
        {
            ALevelScores sc = DataStorage.Player.GetAScores(ALevelStorage.Levels[m].Name);
            if (sc.Scores > 0)
                ALevelScore++;
        }
        _nAchCount[0] = ALevelScore;
        _nAchCount[1] = DataStorage.Player.ALevelStars;
        _nAchCount[2] = DataStorage.Player.GetScores("arcade").Scores;
        _nAchCount[3] = PlayerPrefs.GetInt("TaldaTo_Video_Count", 0);

        for (int i=0; i<4; i++)
        {
            int n = DataStorage.Player.Achieve[i];
            AchieveParam param = DataStorage.Params.Achieve[i];
            int val;
            int reward;
            // A stage past the last threshold shows the final stage number and value with the end
            // text and the disabled button.
            if (n >= param.Values.Length)
            {
                val = param.Values[param.Values.Length-1];
                reward = param.Rewards[param.Values.Length-1];
                _messages[i].text = string.Format(Lang.Get("txt_achieve_" + (i+1)), param.Values.Length, _nAchCount[i], val);
                _rewards[i].text = Lang.Get("txt_achieve_end");
                _rewards_dis[i].text = Lang.Get("txt_achieve_end");
                _btnrewards[i].gameObject.SetActive(false);
                _btnrewards_dis[i].gameObject.SetActive(true);
            }
            else
            {
                val = param.Values[n];
                reward = param.Rewards[n];
                // The stage is shown 1-based. With index 0, thresholds {5,10} and 3 levels
                // cleared, it shows stage 1 with 3 of 5 and the disabled button.
                _messages[i].text = string.Format(Lang.Get("txt_achieve_" + (i+1)), n+1, _nAchCount[i], val);
                _rewards[i].text = reward + "";
                _rewards_dis[i].text = reward + "";

                if (_nAchCount[i] >= val)
                {
                    _btnrewards[i].interactable = true;
                    _btnrewards[i].gameObject.SetActive(true);
                    _btnrewards_dis[i].gameObject.SetActive(false);
                }
                else
                {
                    _btnrewards[i].gameObject.SetActive(false);
                    _btnrewards_dis[i].gameObject.SetActive(true);
                }
            }
        }
        
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn=="btn_achieve1")
        {
            // The button is made non-interactable before paying so a second click can't claim
            // again; OnShow makes it interactable again.
            _btnrewards[0].interactable = false;
            onReward(0);
        }
        else if (btn=="btn_achieve2")
        {
            _btnrewards[1].interactable = false;
            onReward(1);
        }
        else if (btn=="btn_achieve3")
        {
            _btnrewards[2].interactable = false;
            onReward(2);
        }
        else if (btn=="btn_achieve4")
        {
            _btnrewards[3].interactable = false;
            onReward(3);
        }
        else base.OnBtnClick(btn, action);
    }

    private void onReward(int n)
    {
        // level is the stage being claimed; its reward comes from the same index, and Achieve[n]
        // rises only after the gems are added.
        int level = DataStorage.Player.Achieve[n];
        AchieveParam param = DataStorage.Params.Achieve[n];
        int val = param.Values[level];
        int reward = param.Rewards[level];
        if (level >= param.Values.Length) return;
        reward = param.Rewards[level];
        DataStorage.Player.AddJems(reward);
        Manager.SwitchScreen("message txt_achieve_success");
        (Manager.CurScreen as MsgWnd).SetCallbacks(()=> {
            OnShow();
        }, null);
        DataStorage.Player.Achieve[n]++;

        Saver.DoSave();
    }
}
