/*
 * Pre-run countdown shown in a GameWnd. Each show starts a coroutine that flashes the 3, 2, 1 and
 * go images in turn while the Bee is hidden, then hides this node, shows the Bee and calls
 * GameStart. For a level run it also shows the level's achievement, with the icon grayed until the
 * level is complete. The equip button is the only one handled here; it can stop the countdown to
 * open the shop.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

class StartNode : GuiScreen
{
    private readonly Image[] _starts = new Image[4];
    private Text _achievDesc;
    private Image _achievIcon;
    private Material _grayscale;
    private GameWnd _game;
    private Coroutine _showStarts;

    protected override void OnStart()
    {
        base.OnStart();
        _starts[0] = this.GetChild<Image>("3");
        _starts[1] = this.GetChild<Image>("2");
        _starts[2] = this.GetChild<Image>("1");
        _starts[3] = this.GetChild<Image>("go");
        _achievDesc = GetChild<Text>("txt_achiv");
        _achievIcon = GetChild<Image>("icon_achiv");
        // The icon's starting material is kept as the grayscale one, so it can be restored after a
        // completed level set the material to null.
        _grayscale = _achievIcon.material;
    }

    protected override void OnShow()
    {
        base.OnShow();
        _game = Parent as GameWnd;
        _showStarts = StartCoroutine(ShowStarts());

        //Show achievment 
        LevelModel lvl = GameData.LevelData;
        if (lvl != null)
        {
            _achievIcon.sprite = ResStorage.GetSprite("icons/achievs/" + lvl.Achiev);
            // The localized achievement text takes AchievVal as its format argument.
            _achievDesc.text = string.Format(Lang.Get("achiev_" + lvl.Achiev), lvl.AchievVal);

            bool isComplete = DataStorage.Player.GetScores(lvl.Name).IsComplete;
            _achievIcon.material = isComplete ? null : _grayscale;
            _achievDesc.gameObject.SetActive(true);
        }
        else _achievDesc.gameObject.SetActive(false);
    }

    private IEnumerator ShowStarts()
    {
        Button btn = GetChild<Button>("btn_equip");
        btn.interactable = true;    // Разрешает прерывать действие кнопкой.
        GameContext.Controller.Bee.Visible = false;
        // The first image stays 0.6 s (0.4 x 1.5) and each later one 0.4 s. Each fades over 0.285
        // s inside a 0.3 s wait, so the fade ends before the next image appears, and the whole
        // countdown takes 3.0 s.
        float wait0 = 0.4F;
        float wait1 = 0.3F;

        // An earlier countdown faded every image out, so each is shown at full alpha again.
        foreach (var img in _starts) img.CrossFadeAlpha(1f, 0f, true);

        // hide all
        _starts[0].enabled = true;
        _starts[1].enabled = false;
        _starts[2].enabled = false;
        _starts[3].enabled = false;

        yield return new WaitForSeconds(wait0 * 1.5f);
        _starts[0].CrossFadeAlpha(0, wait1 * 0.95f, false);
        yield return new WaitForSeconds(wait1);

        // hide all
        _starts[0].enabled = false;
        _starts[1].enabled = true;
        _starts[2].enabled = false;
        _starts[3].enabled = false;
        yield return new WaitForSeconds(wait0);
        _starts[1].CrossFadeAlpha(0, wait1 * 0.95f, false);
        yield return new WaitForSeconds(wait1);
         
        // hide all
        _starts[0].enabled = false;
        _starts[1].enabled = false;
        _starts[2].enabled = true;
        _starts[3].enabled = false;
        yield return new WaitForSeconds(wait0);
        _starts[2].CrossFadeAlpha(0, wait1 * 0.95f, false);
        yield return new WaitForSeconds(wait1);

        // hide all
        _starts[0].enabled = false;
        _starts[1].enabled = false;
        _starts[2].enabled = false;
        _starts[3].enabled = true;
        yield return new WaitForSeconds(wait0);
        _starts[3].CrossFadeAlpha(0, wait1 * 0.95f, false);
        yield return new WaitForSeconds(wait1);
        // Once the countdown ends, the equip button is disabled, so the shop can no longer
        // interrupt a started run.
        btn.interactable = false;
        DelayedHideNode();
        GameContext.Controller.Bee.Visible = true;
        GameContext.Controller.Bee.GameStart();
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if(btn == "btn_equip")
        {
            // Stopping the coroutine skips its ending, so the Bee stays hidden and GameStart is
            // not called from here.
            StopCoroutine(_showStarts);
            _game.ShowShop();
            Visible = false;
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }
}
