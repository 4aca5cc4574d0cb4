/*
 * Buy and use clicks get only the base handling; any other button also calls OnCloseBuy on the
 * parent GameWnd (captured on show) and CarsSoundPause(false).
 */
using UnityEngine;

class BuyEquipNode : GuiScreen
{
	private GameWnd _game;

	protected override void OnShow()
	{
		base.OnShow();
		_game = Parent as GameWnd;
	}
	
	protected override void OnBtnClick (string btn, ClickAction action)
	{
		if (btn == "btn_buy" || btn == "btn_use") {
			base.OnBtnClick(btn, action);
		} else {
			base.OnBtnClick(btn, action);
			_game.OnCloseBuy();
			GameContext.Controller.CarsSoundPause(false);
		}
	}
}
