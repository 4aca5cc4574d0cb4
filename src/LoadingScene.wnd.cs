/// <summary>
/// Screen with no behaviour beyond what GuiScreen provides.
/// </summary>
class LoadingWnd : GuiScreen
{
}
