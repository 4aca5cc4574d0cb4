/*
 * Turns pointer presses and drags on an on-screen knob into the static AxeX and AxeY values. Setup
 * chooses which axes are live and zeroes both. A drag moves the knob up to MovementRange from the
 * position captured in Awake. Release or disable puts the knob back and clears the axes.
 */
using UnityEngine;
using UnityEngine.EventSystems;

class Joystick : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IDragHandler
{
    public enum AxisOption
    {
        Both, // Use both
        OnlyHorizontal, // Only horizontal
        OnlyVertical // Only vertical
    }

    /// <summary>
    /// Static, so every joystick instance and the keyboard handling write the same pair of values.
    /// </summary>
    public static float AxeX;
    public static float AxeY;
    public int MovementRange = 100;

    public AxisOption axesToUse;

    /// <summary>
    /// Rest position captured in Awake; every offset and reset is measured from it.
    /// </summary>
    private Vector3 _startPos;

    private bool _useX;
    private bool _useY;

    void Awake()
    {
        _startPos = transform.position;
        Setup(axesToUse);
    }

    public void Setup(AxisOption options)
    {
        axesToUse = options;

        _useX = axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyHorizontal;
        _useY = axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyVertical;
        AxeX = AxeY = 0;
    }

    private void UpdateVirtualAxes(Vector3 value)
    {
        // The offset is scaled by MovementRange so full deflection is 1, and anything under half
        // range snaps to zero. With range 100, a knob 70 to the right gives delta.x -0.7 and AxeX
        // 0.7. A knob 40 to the right gives 0.
        var delta = _startPos - value;
        delta.y = -delta.y;
        delta /= MovementRange;
        if (Mathf.Abs(delta.x) < .5f) delta.x = 0;
        if (Mathf.Abs(delta.y) < .5f) delta.y = 0;

        // A disabled axis keeps its last value, which Setup left at zero.
        if (_useX)
        {
            AxeX = -delta.x;
        }

        if (_useY)
        {
            AxeY = delta.y;
        }
    }

    public void OnDrag(PointerEventData data)
    {
        var newPos = Vector3.zero;
        if (_useX)
        {
            // The offset is truncated to whole units and clamped to plus or minus MovementRange; a
            // disabled axis stays at rest.
            var delta = (int)(data.position.x - _startPos.x);
            delta = Mathf.Clamp(delta, -MovementRange, MovementRange);
            newPos.x = delta;
        }

        if (_useY)
        {
            var delta = (int)(data.position.y - _startPos.y);
            delta = Mathf.Clamp(delta, -MovementRange, MovementRange);
            newPos.y = delta;
        }

        // newPos.z is always zero here, so the knob keeps its rest depth.
        transform.position = new Vector3(_startPos.x + newPos.x, _startPos.y + newPos.y, _startPos.z + newPos.z);
        UpdateVirtualAxes(transform.position);
    }

    public void OnPointerUp(PointerEventData data)
    {
        transform.position = _startPos;
        // Release puts the knob back at rest, so both live axes read zero.
        UpdateVirtualAxes(_startPos);
    }

    public void OnPointerDown(PointerEventData data)
    {
        // A press is handled as a drag, so the knob jumps to the touch point at once.
        OnDrag(data);
    }

    void OnDisable()
    {
        // Clears the shared axes so no input outlasts the control being disabled.
        AxeX = 0;
        AxeY = 0;
        transform.position = _startPos;
    }
}
