/// <summary>
/// Screen with no behaviour of its own; each hook just passes on to GuiScreen.
/// </summary>
class AboutWnd : GuiScreen
{
    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        base.OnBtnClick(btn, action);
    }

}
