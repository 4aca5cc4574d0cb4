/*
 * Handles a won arcade mission. On show it credits the collected coins, records at least one star,
 * lights the star icons and saves. It may then open a one-time TaldaTo/MJSDK message chain whose
 * shown flag persists in PlayerPrefs. It also picks the background from the level number and sets
 * the video bonus from the subscription flag. The buttons either return to the menu, send a
 * still-unclaimed mission reward to the mission_reward screen, or play a video whose success
 * callback pays _RewardGold.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

class ALevelWinWnd : GuiScreen
{
    /// <summary>
    /// Filled from children "star0" to "star2", matched in OnShow to the Star1 to Star3 thresholds.
    /// </summary>
    private readonly Image[] _star = new Image[3];
    GameObject _btnAdv;

    public GameObject _bkgstars;
    public GameObject _bkgspecial;

    public Text _textReward;
    public int _RewardGold = 30;

    protected override void OnStart()
    {
        base.OnStart();

        for (int i = 0; i < _star.Length; i++)
            _star[i] = GetChild<Image>("star" + i);

        _btnAdv = GetChild<Button>("btn_reward").gameObject;
        _textReward = GetChild<Text>("txt_reward");
    }

    protected override void OnShow()
    {
        base.OnShow();

        DataStorage.Player.GainReward(ResType.Coin, GameData.TakedCoins, ResPlace.Race);
        // A win with no taken stars still counts as one, so the saved score is never zero.
        if (GameData.TakedStars == 0) GameData.TakedStars = 1;
        DataStorage.Player.SaveAScores(GameData.ArcadeMission.Name, GameData.TakedStars);

        // Each icon lights when the taken count reaches its threshold; e.g. thresholds 1/3/5 with
        // 4 taken light the first two.
        _star[0].enabled = GameData.ArcadeMission.Star1 <= GameData.TakedStars;
        _star[1].enabled = GameData.ArcadeMission.Star2 <= GameData.TakedStars;
        _star[2].enabled = GameData.ArcadeMission.Star3 <= GameData.TakedStars;

        Saver.DoSave();

        Debug.Log("ALevelWinWnd show");
        // The mission name is parsed as the level number used by the gates below; a non-numeric
        // name makes Convert.ToInt32 throw.
        int nlevel = Convert.ToInt32(GameData.ArcadeMission.Name);

        // Each branch that opens a message sets the flag, so a message appears at most once while
        // that key persists. An rrrData result other than 1 or 2 leaves the flag unset, so the
        // check repeats on later wins.
        if (nlevel >= 3 && PlayerPrefs.GetInt("TaldaTo_RRR_IsShow", 0) != 1)
        {
            TaldaTo.instance.rrrDataSpace();

            int rrrLevel = TaldaTo.instance.rrrData();

            if (rrrLevel == 1)
            {
                int totalSpacePlay = PlayerPrefs.GetInt("TaldaTo_RRRSpace", 0);
                int neededPlay = Convert.ToInt32(MJSDK.instance.getJsonGame("rrr_space", "1"));

                // Integer division gives 1 only when the count is at least neededPlay and below
                // twice it. With needed 3, counts 3 to 5 open msg1, while 0 to 2 or 6 and up open
                // msg3.
                if (totalSpacePlay / neededPlay == 1)
                {
                    PlayerPrefs.SetInt("TaldaTo_RRR_IsShow", 1);

                    Debug.Log("ALevelWinWnd show1");
                    Manager.SwitchScreen("message txt_rrr_msg1");
                    (Manager.CurScreen as MsgWnd).SetCallbacks(() => {
                        Action action = () => {
                            Manager.SwitchScreen("message txt_rrr_success");
                            TaldaTo.instance.rrrDataSuccess();
                        };
                        MJSDK.instance.appraise(action);
                    }, () =>
                    {
                        Action action = () => {
                            Manager.SwitchScreen("message txt_rrr_success");
                            TaldaTo.instance.rrrDataSuccess();
                        };
                        MJSDK.instance.appraise(action);
                    });
                }
                else
                {
                    PlayerPrefs.SetInt("TaldaTo_RRR_IsShow", 1);

                    Debug.Log("ALevelWinWnd show3");
                    Manager.SwitchScreen("message txt_rrr_msg3");
                    (Manager.CurScreen as MsgWnd).SetCallbacks(() => {
                        Action action = () => {
                            Manager.SwitchScreen("message txt_rrr_success");
                            TaldaTo.instance.rrrDataSuccess();
                        };
                        MJSDK.instance.appraise(action);
                    }, () =>
                    {
                        Action action = () =>
                        {
                            Manager.SwitchScreen("message txt_rrr_success");
                            TaldaTo.instance.rrrDataSuccess();
                        };
                        MJSDK.instance.appraise(action);
                    });
                }
                TaldaTo.instance.rrrDataShow();
            }
            else if (rrrLevel == 2)
            {
                PlayerPrefs.SetInt("TaldaTo_RRR_IsShow", 1);

                Debug.Log("ALevelWinWnd show2");
                Manager.SwitchScreen("message txt_rrr_msg2");
                (Manager.CurScreen as MsgWnd).SetCallbacks(() => {
                    Action action = () =>
                    {
                        DataStorage.Player.AddJems(10);
                        Manager.SwitchScreen("message txt_rrr_success2");
                        TaldaTo.instance.rrrDataSuccess();
                    };
                    MJSDK.instance.appraise(action);
                }, null);
                TaldaTo.instance.rrrDataShow();
            }
        }

        // Every fifth level (5, 10, 15) shows the special background instead of the stars one.
        if (nlevel % 5 == 0)
        {
            _bkgstars.SetActive(false);
            _bkgspecial.SetActive(true);
        }
        else
        {
            _bkgstars.SetActive(true);
            _bkgspecial.SetActive(false);
        }

        if (PlayerPrefs.GetInt("TaldaTo_Subscribe", 0) == 1)
        {
            // Subscribers get four times the base 30, which the label spells out as "+30 x 4".
            _RewardGold = 120;
            _textReward.text = "+30 x 4";
        }
        else
        {
            _RewardGold = 30;
            _textReward.text = "+30";
        }

        AdsManager.HideBanner();
    }


    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_home")
        {
            MenuContext.ReturnScreen = "missions";
            InterimContext.LoadScene("menu");
        }
        else if (btn == "btn_restart")
        {
            // A mission with a reward string not yet marked Rewarded goes to the mission_reward
            // screen first; otherwise this returns to the missions list.
            if (!string.IsNullOrEmpty(GameData.ArcadeMission.Reward) && !DataStorage.Player.GetAScores(GameData.ArcadeMission.Name).Rewarded)
            {
                SwitchScreen("mission_reward");
                return;
            }
            else
            {
                MenuContext.ReturnScreen = "missions";
                InterimContext.LoadScene("menu");
            }
        }

        else if (btn == "btn_reward")
        {
            // Passed as ShowVideo's first callback: it pays _RewardGold as an Ads reward, saves,
            // shows the reward message and hides the button.
            Action onVideoTrue = () => {
                DataStorage.Player.GainReward(ResType.Coin, _RewardGold, ResPlace.Ads);
                Saver.DoSave();

                Manager.SwitchScreen("message_reward " + _RewardGold + "," + 0);
                _btnAdv.SetActive(false);
            };

            // The second callback does nothing, so the button stays available.
            Action onVideoFalse = () => {
            };
            PrileTor.instance.ShowVideo(onVideoTrue, onVideoFalse, "视频");
        }

        else base.OnBtnClick(btn, action);
    }
}
