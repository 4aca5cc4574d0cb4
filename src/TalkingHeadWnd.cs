/*
 * Shows a tutorial speech bubble beside the left or the right head, and can point an arrow at a
 * scene object found by name. For a UI object the arrow is placed once at its screen position; for
 * any other object the transform is kept in _arrowObj and Update follows it each frame through the
 * main camera. btn_next stops that tracking and sets TutorAction.Finished before the base click
 * handling.
 */
using UnityEngine;
using UnityEngine.UI;

class TalkingHeadWnd : GuiScreen
{
    private Image _headLeft;
    private Image _bubbleLeft;
    private Text _msgLeft;
    private Image _headRight;
    private Image _bubbleRight;
    private Text _msgRight;

    private Image _arrow;
    private Transform _arrowObj;
    private Vector3 _arrowOffset;

    protected override void OnStart()
    {
        base.OnStart();

        _headLeft = GetChild<Image>("head0");
        _bubbleLeft = GetChild<Image>("bubble0");
        _msgLeft = GetChild<Text>("txt0");
        _headRight = GetChild<Image>("head1");
        _bubbleRight = GetChild<Image>("bubble1");
        _msgRight = GetChild<Text>("txt1");

        _arrow = GetChild<Image>("arrow");
    }

    protected override void OnShow()
    {
        base.OnShow();

        // Every show starts with both heads, both bubbles and the arrow off until Setup is called.
        _headLeft.enabled = false;
        _bubbleLeft.gameObject.SetActive(false);
        _msgLeft.text = "";

        _headRight.enabled = false;
        _bubbleRight.gameObject.SetActive(false);
        _msgRight.text = "";

        _arrow.enabled = false;
    }

    public void Setup(bool left, string msg, string arrow, int dist, string side)
    {
        _headLeft.enabled = left;
        _bubbleLeft.gameObject.SetActive(left);
        _msgLeft.text = left ? msg : "";

        _headRight.enabled = !left;
        _bubbleRight.gameObject.SetActive(!left);
        _msgRight.text = !left ? msg : "";

        _arrow.enabled = !string.IsNullOrEmpty(arrow);
        if (_arrow.enabled)
        {
            _arrow.GetComponent<Animator>().SetFloat("dir", 0);

            var obj = GameObject.Find(arrow);
            if (obj != null)
            {
                // A RectTransform marks a UI element whose position is already in screen space, so
                // the arrow is placed once at an offset of dist; e.g. dist 40 with side "right"
                // gives (40, 0, 0) and animator dir 1, otherwise the arrow sits above with dir 0.
                if (obj.GetComponent<RectTransform>())
                {
                    _arrowOffset = Vector3.up * dist;
                    if (side == "right")
                    {
                        _arrowOffset = Vector2.right * dist;
                        _arrow.GetComponent<Animator>().SetFloat("dir", 1);
                    }
                    _arrow.transform.position = obj.transform.position + _arrowOffset;
                }
                else
                {
                    // World objects use a fixed offset of 10 instead of dist and are projected to
                    // the screen now and again in every Update.
                    _arrowOffset = Vector3.up * 10;
                    if (side == "right")
                    {
                        _arrowOffset = Vector2.right * 10;
                        _arrow.GetComponent<Animator>().SetFloat("dir", 1);
                    }
                    _arrowObj = obj.transform;
                    _arrow.transform.position = Camera.main.WorldToScreenPoint(_arrowObj.position) + _arrowOffset;
                }
            }
        }
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_next")
        {
            _arrowObj = null;
            TutorAction.Finished = true;
        }

        base.OnBtnClick(btn, action);
    }

    void Update()
    {
        if (_arrowObj != null)
        {
            _arrow.transform.position = Camera.main.WorldToScreenPoint(_arrowObj.position) + _arrowOffset;
        }
    }
}
