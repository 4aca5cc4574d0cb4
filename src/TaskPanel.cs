/*
 * Shows the in-game task icon and progress: an active arcade task takes precedence, otherwise the
 * loaded level's achievement is shown, and with neither nothing changes.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

internal class TaskPanel : ExtMonoBeh
{
	private Image _icon;

	private Text _val;

	private void Awake()
	{
		this._icon = base.GetChild<Image>("ico");
		this._val = base.GetChild<Text>("txt_task");
	}

	public void Setup()
	{
		if (GameData.ArcadeTask != null)
		{
			this._icon.sprite = ResStorage.GetSprite("icons/tasks/task_" + GameData.UserArcadeTask.Task.Type);
			return;
		}
		LevelModel levelData = GameData.LevelData;
		if (levelData != null)
		{
			this._icon.sprite = ResStorage.GetSprite("icons/achievs/" + levelData.Achiev);
		}
	}

	private void Update()
	{
		// Runs every frame; the arcade branch also reloads the icon each frame, while the level
		// icon is set only in Setup. Values are rounded, so 7.6 shows as 8 over the target.
		if (GameData.ArcadeTask != null)
		{
			this._icon.sprite = ResStorage.GetSprite("icons/tasks/task_" + GameData.UserArcadeTask.Task.Type);
			this._val.text = Mathf.RoundToInt(GameContext.Controller.Achiev.Value) + "/" + GameData.UserArcadeTask.Task.Value;
			return;
		}
		LevelModel levelData = GameData.LevelData;
		if (levelData != null)
		{
			this._val.text = Mathf.RoundToInt(GameContext.Controller.Achiev.Value) + "/" + levelData.AchievVal;
		}
	}
}
