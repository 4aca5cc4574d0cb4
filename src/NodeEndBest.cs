/*
 * Record screen: it shows the current run's score as the new best, and both its close and enter
 * buttons switch the parent to node_result.
 */
using UnityEngine.UI;


class NodeEndBest : GuiScreen
{
    private Text _bestScore;

    protected override void OnStart()
    {
        base.OnStart();
        _bestScore = GetChild<Text>("txt_best_scores_val");
    }

    protected override void OnShow()
    {
        base.OnShow();
        // ShowResult has already stored this score as the record before opening this node.
        _bestScore.text = GameData.Scores.ToString();
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_hide_best")
        {
            Parent.ShowNode("node_result");
        }
        else
            if (btn == "btn_enter")
        {
            Parent.ShowNode("node_result");
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }
}
