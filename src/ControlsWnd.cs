/*
 * Lets the player choose left-hand or right-hand controls with two toggles bound to Player.IsLeft;
 * any button press then clears the AskControll prompt flag and saves.
 */
using UnityEngine;
using UnityEngine.UI;

class ControlsWnd : GuiScreen
{
    private ExToggle _left;
    private ExToggle _right;

    protected override void OnStart()
    {
        base.OnStart();

        _left = GetChild<ExToggle>("btn_control_left");
        _left.OnChange += OnControlChange;

        _right = GetChild<ExToggle>("btn_control_right");
        _right.OnChange += OnControlChange;
    }

    private void OnControlChange(ExToggle toggle)
    {
        // Only the left toggle writes the setting; a change coming from the right toggle leaves
        // IsLeft as it is.
        if (toggle == _left)
        {
            DataStorage.Player.IsLeft = _left.IsOn;
        }
    }

    protected override void OnShow()
    {
        base.OnShow();

        UpdateToggles();
    }

    private void UpdateToggles()
    {
        // The two toggles are set as opposites of the single stored flag.
        _left.IsOn = DataStorage.Player.IsLeft;
        _right.IsOn = !DataStorage.Player.IsLeft;
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        // This runs for every button, so leaving the screen in any way counts as answering the
        // controls prompt.
        DataStorage.Player.AskControll = false;
        Saver.DoSave();

        base.OnBtnClick(btn, action);
    }
}
