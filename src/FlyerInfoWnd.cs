/*
 * Shows the selected flyer's stats as rows cloned from a hidden sample item, with clones reused
 * across shows through a pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

class FlyerInfoWnd : GuiScreen
{
    private ParamItem _sample;

    private readonly List<ParamItem> _pool = new List<ParamItem>(); 


    protected override void OnStart()
    {
        base.OnStart();

        _sample = GetChild<ParamItem>("item");
    }

    protected override void OnShow()
    {
        base.OnShow();

        ShowParams();
    }

    private ParamItem GetItem(int idx)
    {
        // The pool grows by one clone only, so indexes must be asked for in order from 0, as
        // ShowParams does.
        if (idx >= _pool.Count)
        {
            // The sample is made visible just for cloning so the copy starts visible, then hidden
            // again so it never shows as a row.
            _sample.Visible = true;
            _pool.Add(_sample.Clone<ParamItem>());
            _sample.Visible = false;
        }

        return _pool[idx];
    }

    private void ShowParams()
    {
        // The player's curFlyer indexes Flyers, and that result is the key into Bugs.
        FlyerModel bug = DataStorage.Bugs[DataStorage.Flyers[DataStorage.Player.curFlyer]];

        int idx = 0;

        GetItem(idx++).Setup("param_start_speed", Mathf.RoundToInt(bug.start_speed), false);
        GetItem(idx++).Setup("param_max_speed", Mathf.RoundToInt(bug.max_speed), false);
        GetItem(idx++).Setup("param_acc", Mathf.RoundToInt(bug.acc), false);
        GetItem(idx++).Setup("param_acc_break", Mathf.RoundToInt(bug.acc_break), false);
        GetItem(idx++).Setup("param_nitro", Mathf.RoundToInt(bug.nitro), false);
        GetItem(idx++).Setup("param_dodge_score", Mathf.RoundToInt(bug.dodge_score), false);
        // The three handling values are multiplied by 10 before rounding so fractions show as
        // whole numbers, for example 0.73 becomes 7.
        GetItem(idx++).Setup("param_handling", Mathf.RoundToInt(bug.handling * 10), false);
        GetItem(idx++).Setup("param_rain_handling", Mathf.RoundToInt(bug.rain_handling * 10), false);
        GetItem(idx).Setup("param_umbrella_handling", Mathf.RoundToInt(bug.umbrella_handling * 10), false);
    }

}
