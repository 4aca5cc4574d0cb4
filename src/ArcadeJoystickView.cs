/*
 * Lights four direction indicators each frame from the static joystick axes, so a diagonal lights
 * two at once.
 */
using UnityEngine;
using UnityEngine.UI;

class ArcadeJoystickView : ExtMonoBeh
{
    private Image _left;
    private Image _right;
    private Image _top;
    private Image _down;

    void Awake()
    {
        _left = GetChild<Image>("left_on");
        _right = GetChild<Image>("right_on");
        _top = GetChild<Image>("top_on");
        _down = GetChild<Image>("down_on");
    }

    void Update()
    {
        var axeY = Mathf.Abs(Joystick.AxeY);
        var axeX = Mathf.Abs(Joystick.AxeX);
        // Both axes within 0.001 of zero count as idle and turn every indicator off.
        if (Helper.IsEqual(axeX, 0, 0.001f) && Helper.IsEqual(axeY, 0, 0.001f))
        {
            _left.enabled = false;
            _right.enabled = false;
            _top.enabled = false;
            _down.enabled = false;
        }
        else if (axeY > 1.5f * axeX)
        {//flat move
            // Vertical wins only when its magnitude exceeds 1.5 times the horizontal. For example,
            // Y 0.9 against X 0.5 gives 0.9 > 0.75, so only top or down lights.
            _left.enabled = false;
            _right.enabled = false;
            _top.enabled = Joystick.AxeY > 0f;
            _down.enabled = Joystick.AxeY < 0f;
        }
        else if (axeX > 1.5f * axeY)
        {//flat move
            _left.enabled = Joystick.AxeX < 0f;
            _right.enabled = Joystick.AxeX > 0f;
            _top.enabled = false;
            _down.enabled = false;
        }
        else
        {
            // Neither axis dominates by the 1.5 factor here. For example, X -0.6 and Y 0.6 light
            // left and top together.
            _left.enabled = Joystick.AxeX < 0f;
            _right.enabled = Joystick.AxeX > 0f;
            _top.enabled = Joystick.AxeY > 0f;
            _down.enabled = Joystick.AxeY < 0f;
        }
    }
}
