/*
 * Lists the player's tasks as pooled TaskItem rows: classic ones when DataLoader.IsSurvive is set,
 * arcade ones otherwise. OnCreateItem wires each new row to handlers for delete, reward, speedup,
 * video speedup and refresh. Both speedups end in OnRefreshTask, which empties the slot with a
 * zero timer, calls Player.UpdateTasks, redraws and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;

class TasksWnd : GuiScreen
{
    readonly List<TaskItem> _pool = new List<TaskItem>();

    private TaskItem _sample;

    protected override void OnStart()
    {
        base.OnStart();

        _sample = GetChild<TaskItem>("item");
    }

    protected override void OnShow()
    {
        base.OnShow();

        if (DataLoader.IsSurvive)
        {
            // The pool must match the list length before Refresh, which indexes _pool by task
            // index.
            Helper.ResizePool(_pool, _sample, DataStorage.Player.Tasks.Count, OnCreateItem);
        }
        else
        {
            Helper.ResizePool(_pool, _sample, DataStorage.Player.ArcadeTasks.Count, OnCreateItem);
        }

        Refresh();
    }

    public void Refresh()
    {
        if (DataLoader.IsSurvive)
        {
            for (int i = 0; i < DataStorage.Player.Tasks.Count; i++)
            {
                _pool[i].Setup(DataStorage.Player.Tasks[i]);
            }
        }
        else
        {
            for (int i = 0; i < DataStorage.Player.ArcadeTasks.Count; i++)
            {
                _pool[i].Setup(DataStorage.Player.ArcadeTasks[i]);
            }
        }
    }

    /// <summary>
    /// Passed to ResizePool as the hook for rows it creates; it attaches all five handlers to the
    /// row.
    /// </summary>
    void OnCreateItem(TaskItem item)
    {
        item.OnDeleteTask += OnDeleteTask;
        item.OnRewardTask += OnRewardTask;
        item.OnSpeedupTask += OnSpeedupTask;

        item.OnSpeedupVideoTask += OnSpeedupVideoTask;
        item.OnRefreshTask += OnRefreshTask;
    }

    void OnRefreshTask(TaskItem item)
    {
        var task = item.Task;
        var arcade = item.Arcade;

        // Both kinds are checked independently, so whichever one the row holds is cleared.
        if (task != null)
        {
            task.Timer = 0;
            task.Type = TaskType.None;
        }

        if (arcade != null)
        {
            arcade.Timer = 0;
            arcade.Task = new ArcadeTaskModel();
            arcade.Task.Type = ArcadeTaskType.None;
            arcade.IsComplete = false;
        }

        DataStorage.Player.UpdateTasks();
        Refresh();
        Saver.DoSave();
    }

    void OnSpeedupTask(TaskItem task)
    {
        // The price is checked before confirmation, e.g. a price of 100 with 40 coins opens
        // "not_enough coin 60"; coins are paid only from the confirm callback.
        if (DataStorage.Player.Coins < DataStorage.Params.TaskSpeedupPrice)
        {
            Manager.SwitchScreen("not_enough coin " + (DataStorage.Params.TaskSpeedupPrice - DataStorage.Player.Coins));
            return;
        }

        Manager.SwitchScreen("message txt_speedup");
        ((MsgWnd)Manager.CurScreen).SetCallbacks(() =>
        {
            DataStorage.Player.Pay(ResType.Coin, DataStorage.Params.TaskSpeedupPrice, ResPlace.Task, "Speedup");
            OnRefreshTask(task);
        }, null);
    }

    void OnSpeedupVideoTask(TaskItem task)
    {
        Action callback = () =>
        {
            OnRefreshTask(task);
        };
        Action failcallback = () =>
        {
        };
        PrileTor.instance.ShowVideo(callback, failcallback, "视频");
    }

    void OnRewardTask(TaskItem item)
    {
        var task = item.Task;
        var arcade = item.Arcade;

        if (task != null)
        {
            // The reward screen receives a tag and the task's index in its list, e.g. "task_reward
            // classic 1".
            Manager.SwitchScreen("task_reward classic " + DataStorage.Player.Tasks.IndexOf(task));
        }

        if (arcade != null)
        {
            Manager.SwitchScreen("task_reward arcade " + DataStorage.Player.ArcadeTasks.IndexOf(arcade));
        }
    }

    void OnDeleteTask(TaskItem item)
    {
        var task = item.Task;
        var arcade = item.Arcade;

        if (task != null)
        {
            ShowNode("node_task_delete  " + DataStorage.Player.Tasks.IndexOf(task));
        }

        if (arcade != null)
        {
            ShowNode("node_task_delete  " + DataStorage.Player.ArcadeTasks.IndexOf(arcade));
        }
    }
}
