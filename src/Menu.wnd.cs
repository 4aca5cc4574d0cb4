/*
 * Main menu screen. Each show reloads the player's flyer, aims the camera, shows the version and
 * best arcade score, hides both offer buttons, sets the current flyer to -1, hides the ad banner
 * and refreshes two badges: tasks ready to claim and achievement tiers reached. The rate button
 * opens a message box whose Yes starts a rating request that ends in a success message.
 */
using UnityEngine;
using UnityEngine.UI;

class MenuWnd : GuiScreen
{
	private Text _ver;
	private Text _bestScore;
    private Text _taskCount;
    private Image _ratingFon;
    private Text _ratingCount;
	private Button _coinsOffer;
	private Button _jemOffer;
	private Button _tasks;

	protected override void OnStart()
	{
		base.OnStart();

		_ver = GetChild<Text>("txt_datchik");
		_bestScore = GetChild<Text>("txt_best_score");
        _taskCount = GetChild<Text>("txt_task_col");
        _ratingFon = GetChild<Image>("fon_rating");
        _ratingCount = GetChild<Text>("txt_rating_col");

        // Fix lags on first start
        PlayerLoader.Loader.Load(DataStorage.Flyers[DataStorage.Player.Flyer]);

		_coinsOffer = GetChild<Button>("btn_offer_coin");
		_jemOffer = GetChild<Button>("btn_offer_jem");
		_tasks = GetChild<Button>("btn_tasks");
	}
	
	protected override void OnShow()
	{
		base.OnShow();

		PlayerLoader.Loader.Load(DataStorage.Flyers[DataStorage.Player.Flyer]);
		
		_ver.text = Application.version;
		var camPos = Camera.main.transform.position;
		camPos.x = 0;
		Camera.main.transform.position = camPos;
		Camera.main.transform.rotation = Quaternion.Euler(30, 0 ,0);

		if (_bestScore != null) {
			var arcadeScores = DataStorage.Player.GetScores("arcade");
			_bestScore.gameObject.SetActive(arcadeScores.Scores > 0);
			_bestScore.text = string.Format(Lang.Get("txt_val_score"), arcadeScores.Scores);
		}

		ShowTaskFon();
		ShowRatingFon();

		_coinsOffer.gameObject.SetActive(false);
		_jemOffer.gameObject.SetActive(false);

		DataStorage.Player.curFlyer = -1;

		AdsManager.HideBanner();
	}

	protected override void OnBtnClick (string btn, ClickAction action)
	{
		if (btn == "btn_solmerex") {
			Application.OpenURL("http://studio.example");
			return;
		} else if (btn == "btn_play") {
			SwitchScreen("map");
			return;
		} else if (btn == "btn_rate_us") {

            Manager.SwitchScreen("message txt_rrr_menutext");
            (Manager.CurScreen as MsgWnd).SetCallbacks(delegate {
                MJSDK.instance.appraise(() => {
                    ScreenManager.CurManager.SwitchScreen("message txt_rrr_success");
                    TaldaTo.instance.rrrDataSuccess();
                });
            }, null);
            return;
		}

		base.OnBtnClick (btn, action);
	}

    public void ShowTaskFon()
    {
		int claimableCount = 0;
		
		// In survival, tasks count once progress reaches their target value; otherwise, arcade
		// tasks count when their timer is 0.
		if (DataLoader.IsSurvive)
		{
			for (int i = 0; i < DataStorage.Player.Tasks.Count; i++) 
			{
				if (DataStorage.Player.Tasks[i].Progress >= DataStorage.Player.Tasks[i].Value)
					claimableCount++;
			}
		}
		else
		{
			for (int i = 0; i < DataStorage.Player.ArcadeTasks.Count; i++) 
			{
				if (DataStorage.Player.ArcadeTasks[i].Timer == 0)
					claimableCount++;
			}
		}
		_taskCount.text = claimableCount.ToString();
	}

    public void ShowRatingFon()
    {
		int claimableCount = 0;
		
		int achieveSuccess = 0;
        // Counts achievement levels with any score above 0, the first progress track.
        for (int i = 0; i < ALevelStorage.Levels.Count; i++) {
            if (DataStorage.Player.GetAScores(ALevelStorage.Levels[i].Name).Scores > 0)
				achieveSuccess++;
        }
		// Indexes match DataStorage.Player.Achieve and DataStorage.Params.Achieve: levels scored,
		// stars, best arcade score, stored video count (0 when never saved). Both need at least
		// four entries.
		int[] progress = new int[]{
			achieveSuccess,
			DataStorage.Player.ALevelStars,
			DataStorage.Player.GetScores("arcade").Scores,
			PlayerPrefs.GetInt("TaldaTo_Video_Count", 0)
		};		

			for (int i = 0; i < 4; i++) {
				var curlvl = DataStorage.Player.Achieve[i];
				AchieveParam param = DataStorage.Params.Achieve[i];
				// Achieve[i] is the track's current tier; once it reaches the number of
				// thresholds, the track never counts again. Example: tier 1 with thresholds 10, 25
				// and 40, and 30 stars, counts because 30 >= 25.
				if (curlvl < param.Values.Length)
				{
					var curVal = param.Values[curlvl];
					if (progress[i] >= curVal)
						claimableCount++;
				}
				
			}
		
		_ratingCount.text = claimableCount.ToString();
		
		if(claimableCount > 0)
			_ratingFon.gameObject.SetActive(true);
		else
        	_ratingFon.gameObject.SetActive(false);
    }

}
