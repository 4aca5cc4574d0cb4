/// <summary>
/// Result screen after a mission. Each show requests an interstitial. Restart hides this node and
/// its parent and restarts through the GameWnd two levels up; close or home loads the menu.
/// </summary>
class NodeEndMissionResult : GuiScreen
{
    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnShow()
    {
        base.OnShow();
       
            TaldaTo.instance.interstitialShow();
        
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_restart")
        {
            DelayedHideNode();
            Parent.DelayedHideNode();
            (Parent.Parent as GameWnd).OnLoose(LooseItemType.Restart);
            // The banner comes back only when ads are not turned off.
            if (!DataStorage.Player.OffAdv) AdsManager.ShowBanner();
        }
        else
            if (btn == "btn_close" ||  btn == "btn_home")
        {
            InterimContext.LoadScene("menu");
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }
}
