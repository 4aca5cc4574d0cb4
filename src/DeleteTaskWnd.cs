/*
 * Confirms deleting a task: it clears the task at index ShowParam in either the survival or the
 * arcade list, sets its timer 1800 past the current timestamp, refreshes the parent tasks screen
 * and saves.
 */
using System;
using UnityEngine.UI;

class DeleteTaskWnd : GuiScreen
{
    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if ("btn_delete" == btn)
        {
            // The survival flag chooses which list ShowParam indexes, so it must match the list
            // the parent screen showed.
            if (DataLoader.IsSurvive)
            {
                UserTask task = DataStorage.Player.Tasks[ShowParam];
                task.Type = TaskType.None;
                task.Timer = Helper.TimeStamp + 1800;
            }
            else
            {
                UserArcadeTask task = DataStorage.Player.ArcadeTasks[ShowParam];
                task.Task = new ArcadeTaskModel {Type = ArcadeTaskType.None};
                task.Timer = Helper.TimeStamp + 1800;
                task.IsComplete = false;
            }

            ((TasksWnd)Parent).Refresh();

            // The parent is cast to TasksWnd, so this dialog must be opened from that screen.
            DelayedHideNode();

            Saver.DoSave();
        }
        else
        {
            base.OnBtnClick(btn, action);
        }

    }

}
