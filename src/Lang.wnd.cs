/*
 * Sets the game language from the pressed button, then, for any button, refreshes the parent
 * OptionsWnd, hides this node after a delay and saves; an unknown button changes no language but
 * still does the rest.
 */
using UnityEngine;

class LangWnd : GuiScreen
{
	protected override void OnBtnClick(string btn, ClickAction action)
	{
		switch (btn)
		{
			case "btn_ru": Lang.Instance.SetLang(SystemLanguage.Russian); break;
			case "btn_fr": Lang.Instance.SetLang(SystemLanguage.French); break;
			case "btn_jp": Lang.Instance.SetLang(SystemLanguage.Japanese); break;
			case "btn_cn": Lang.Instance.SetLang(SystemLanguage.Chinese); break;
			case "btn_de": Lang.Instance.SetLang(SystemLanguage.German); break;
			case "btn_en": Lang.Instance.SetLang(SystemLanguage.English); break;
			case "btn_it": Lang.Instance.SetLang(SystemLanguage.Italian); break;
		}

		(Parent as OptionsWnd).UpdateStates();
		DelayedHideNode();
		Saver.DoSave();
	}
}
