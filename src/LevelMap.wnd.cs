/*
 * Lists the levels of the current set as a scrolling strip of cloned items. Each show aims the
 * main camera, fills the item pool from LevelStorage for GameData.Set and numbers items from 1.
 * Playing a level stores it in GameData and loads the runner scene; the achievement button stores
 * it and opens the message screen with the cur_achiev tag, which reads that level back from
 * GameData.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

class LevelsWnd : GuiScreen
{
	private readonly List<LevelItem> _pool = new List<LevelItem>();
	LevelItem _sample;
	private ScrollRect _scroller;

	protected override void OnStart()
	{
		base.OnStart();
		_sample = GetChild<LevelItem>("item");
		_scroller = GetChild<ScrollRect>("fon");
	}
	
	protected override void OnShow()
	{
		base.OnShow();

		// Moves the camera to x 0 and tilts it 30 degrees down, the same framing the menu screen
		// sets.
		var camPos = Camera.main.transform.position;
		camPos.x = 0;
		Camera.main.transform.position = camPos;
		Camera.main.transform.rotation = Quaternion.Euler(30, 0 ,0);

		_sample.Visible = true;
		
		var set = LevelStorage.Sets[GameData.Set];
		for (var i = 0; i < set.Levels.Count; i++) {
			// Items are created only when the set has more levels than the pool, and handlers are
			// attached once per item. Spare items from a larger set are hidden below.
			if (i >= _pool.Count) {
				_pool.Add(_sample.Clone<LevelItem>());
				_pool[i].OnPlay += OnLevelClick;
				_pool[i].OnAchiev += OnAchievClick;
			}

			_pool[i].Setup(set.Levels[i], i + 1);
		}
		Helper.ResizePool(_pool, _sample, set.Levels.Count);
		
		_sample.Visible = false;
	}
	
	private void OnLevelClick(int lvl) {
		Visible = false;
		GameData.Level = lvl;
		GameData.IsSurvive = false;
		Visible = false;

		MenuContext.ReturnScreen = "map;checkpoints";
		InterimContext.LoadScene("runner");
	}

	private void OnAchievClick(int lvl) {
		GameData.Level = lvl;
		Manager.SwitchScreen("message cur_achiev");
	}

	protected override void OnBtnClick (string btn, ClickAction action)
	{
		base.OnBtnClick (btn, action);
	}

	/// <summary>
	/// Read from the ScrollRect, normally 0 at the left end and 1 at the right.
	/// </summary>
	public float Pos
	{
		get
		{
			return _scroller.horizontalNormalizedPosition;
		}
	}
}
