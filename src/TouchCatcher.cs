using UnityEngine.EventSystems;

/// <summary>
/// Hold button polled every frame: down from press until release or until the pointer leaves.
/// </summary>
class TouchCatcher : ExtMonoBeh, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    private bool _down;

    public bool IsDown()
    {
        return _down;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _down = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _down = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        _down = false;
    }
}
