/*
 * Holds one task slot that shows either an empty view or a progress view for a UserTask or a
 * UserArcadeTask. Awake relays every event of the two child views as an event carrying this item,
 * so one listener can tell which slot raised it. Each Setup overload clears the other task field,
 * so after a Setup at most one of Task and Arcade is non-null.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

internal class TaskItem : ExtMonoBeh
{
	/// <summary>
	/// The event fields start as empty delegates, so raising one without a subscriber does nothing.
	/// </summary>
	public UnityAction<TaskItem> OnSpeedupTask = delegate(TaskItem a)
	{
	};

	public UnityAction<TaskItem> OnSpeedupVideoTask = delegate(TaskItem a)
	{
	};

	public UnityAction<TaskItem> OnRefreshTask = delegate(TaskItem a)
	{
	};

	public UnityAction<TaskItem> OnDeleteTask = delegate(TaskItem a)
	{
	};

	public UnityAction<TaskItem> OnRewardTask = delegate(TaskItem a)
	{
	};

	private EmptyTaskView _empty;

	private ProgressTaskView _progress;

	private UserTask _task;

	private UserArcadeTask _arcade;

	public UserTask Task
	{
		get
		{
			return this._task;
		}
	}

	public UserArcadeTask Arcade
	{
		get
		{
			return this._arcade;
		}
	}

	public void Awake()
	{
		this._empty = base.GetChild<EmptyTaskView>("fon_lock");
		// The lambdas capture this item, so listeners receive the slot itself instead of the task.
		this._empty.OnSpeedupTask += delegate()
		{
			this.OnSpeedupTask(this);
		};
		this._empty.OnSpeedupVideoTask += delegate()
		{
			this.OnSpeedupVideoTask(this);
		};
		this._empty.OnRefreshTask += delegate()
		{
			this.OnRefreshTask(this);
		};
		this._progress = base.GetChild<ProgressTaskView>("fon_unlock");
		this._progress.OnDeleteTask += delegate()
		{
			this.OnDeleteTask(this);
		};
		this._progress.OnRewardTask += delegate()
		{
			this.OnRewardTask(this);
		};
	}

	/// <summary>
	/// Type None marks an empty slot; only one of the two views is visible at a time.
	/// </summary>
	public void Setup(UserTask task)
	{
		this._task = task;
		this._arcade = null;
		if (this._task.Type == TaskType.None)
		{
			this._empty.Visible = true;
			this._progress.Visible = false;
			this._empty.Setup(this._task);
			return;
		}
		this._progress.Visible = true;
		this._progress.Setup(this._task);
		this._empty.Visible = false;
	}

	/// <summary>
	/// Makes the same choice as the UserTask overload, keyed on ArcadeTaskType.None, and sets up
	/// the progress view outside game mode.
	/// </summary>
	public void Setup(UserArcadeTask task)
	{
		this._task = null;
		this._arcade = task;
		if (this._arcade.Task.Type == ArcadeTaskType.None)
		{
			this._empty.Visible = true;
			this._progress.Visible = false;
			this._empty.Setup(this._arcade);
			return;
		}
		this._progress.Visible = true;
		this._progress.Setup(this._arcade, false);
		this._empty.Visible = false;
	}
}
