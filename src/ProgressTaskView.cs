/*
 * Shows an active task in a task slot, either a regular UserTask or a UserArcadeTask: description,
 * icon, reward, progress and whichever of the get, lock or play buttons applies. Get and close
 * clicks are raised as OnRewardTask and OnDeleteTask for the owner to handle, while play starts
 * the arcade task's level directly. The play handler reads the arcade task, so it needs the arcade
 * Setup first.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

internal class ProgressTaskView : ExtMonoBeh
{
	/// <summary>
	/// Starts as an empty delegate, so raising it with no subscriber does nothing.
	/// </summary>
	public UnityAction OnDeleteTask = delegate()
	{
	};

	public UnityAction OnRewardTask = delegate()
	{
	};

	private Text _progress;

	private Text _progressFin;

	private Text _desc;

	private Image _icon;

	private RewardItem _reward;

	private UnityEngine.UI.Button _get;

	private Image _getLock;

	private UnityEngine.UI.Button _btnPlay;

	private UnityEngine.UI.Button _btnClose;

	private UserTask _task;

	private UserArcadeTask _arcade;

	public void Awake()
	{
		this._progress = base.GetChild<Text>("txt_progress");
		this._progressFin = base.GetChild<Text>("txt_progress_complete");
		this._desc = base.GetChild<Text>("txt_desc");
		this._icon = base.GetChild<Image>("icon");
		this._reward = base.GetChild<RewardItem>("reward");
		this._get = base.GetChild<UnityEngine.UI.Button>("btn_get");
		this._getLock = base.GetChild<Image>("btn_get_lock");
		this._btnPlay = base.GetChild<UnityEngine.UI.Button>("btn_play");
		// The get, play and close buttons are wired only when present.
		if (this._get != null)
		{
			this._get.onClick.AddListener(this.OnReward);
		}
		if (this._btnPlay != null)
		{
			this._btnPlay.onClick.AddListener(this.OnPlay);
		}
		this._btnClose = base.GetChild<UnityEngine.UI.Button>("btn_close");
		if (this._btnClose != null)
		{
			this._btnClose.onClick.AddListener(this.OnDelete);
		}
	}

	private void OnPlay()
	{
		TextAsset textAsset = Resources.Load<TextAsset>("levels/" + this._arcade.Task.Level);
		if (textAsset == null)
		{
			Helper.LogError("Unknown level: levels/" + this._arcade.Task.Level);
			return;
		}
		Debug.Log("ArcadeTask = 1");
		LevelModel arcadeTask = new LevelModel();
		arcadeTask.Load(utils.JSON.Parse(textAsset.text));
		// Name is set after Load, so it always matches the level key used for the resource path,
		// and GameData is filled in before the scene load.
		arcadeTask.Name = this._arcade.Task.Level;
		GameData.ArcadeTask = arcadeTask;
		GameData.ArcadeMission = null;
		GameData.UserArcadeTask = this._arcade;
		InterimContext.LoadScene("runner");
	}

	private void OnDelete()
	{
		this.OnDeleteTask();
	}

	private void OnReward()
	{
		this.OnRewardTask();
	}

	public void Setup(UserTask task)
	{
		this._task = task;
		this._desc.text = Lang.Get("task_" + this._task.Type);
		this._get.gameObject.SetActive(this._task.Progress >= this._task.Value);
		// Finished progress is shown capped in the separate finish label: Value 10 with Progress
		// 12 shows 10/10 there, while Progress 4 shows 4/10 in the normal label.
		if (this._task.Progress >= this._task.Value)
		{
			this._progressFin.text = this._task.Value + "/" + this._task.Value;
			this._progress.text = "";
		}
		else
		{
			this._progressFin.text = "";
			this._progress.text = this._task.Progress + "/" + this._task.Value;
		}
		// This reads the get button's state set just above: when nothing can be claimed, arcade
		// data shows the play button and any other case shows the lock.
		this._getLock.gameObject.SetActive(!this._get.gameObject.activeSelf && !DataLoader.IsArcade);
		this._btnPlay.gameObject.SetActive(!this._get.gameObject.activeSelf && DataLoader.IsArcade);
		this._icon.sprite = ResStorage.GetSprite("icons/tasks/task_" + this._task.Type);
		this._reward.Setup(this._task.Reward);
	}

	public void Setup(UserArcadeTask task, bool inGame = false)
	{
		this._arcade = task;
		this._desc.text = Lang.Get("task_" + this._arcade.Task.Type);
		if (this._get != null)
		{
			this._get.gameObject.SetActive(task.IsComplete);
		}
		// In game the label tracks the controller's live achievement value, rounded, against the
		// target; outside the game it shows only the target.
		if (inGame)
		{
			this._progress.text = Mathf.RoundToInt(GameContext.Controller.Achiev.Value) + "/" + this._arcade.Task.Value;
		}
		else
		{
			this._progress.text = this._arcade.Task.Value.ToString();
		}
		if (this._progressFin != null)
		{
			this._progressFin.text = "";
			this._getLock.gameObject.SetActive(!this._get.gameObject.activeSelf && !DataLoader.IsArcade);
			this._btnPlay.gameObject.SetActive(!this._get.gameObject.activeSelf && DataLoader.IsArcade);
		}
		this._icon.sprite = ResStorage.GetSprite("icons/tasks/task_" + this._arcade.Task.Type);
		this._reward.Setup(this._arcade.Task.Reward);
		if (this._btnClose != null)
		{
			this._btnClose.gameObject.SetActive(!inGame);
		}
	}
}
