/*
 * Shows a backdrop prefab chosen by GameData.Set, scrolled with the checkpoints screen's position,
 * and hides it on every other screen.
 */
using UnityEngine;
using UnityEngine.UI;

class GuiSet : ExtMonoBeh
{
    [SerializeField]
    private float _offset = -5;
    [SerializeField]
    private float _size = 85;
    [SerializeField]
    private float _dayTime = 18;

    private GameObject _view;

    void Start()
    {
        // Applies the serialized day-time value to the scene clock once, at start.
        DayTimeSettings.ApplyClock(_dayTime);
    }

    void Update()
    {
        if (ScreenManager.CurManager.CurScreen.name == "checkpoints")
        {
            var name = "set" + GameData.Set;
            // The prefab is cloned again only when the set changes, and the old one is destroyed
            // first.
            if (_view == null || _view.name != name)
            {
                if (_view != null)
                {
                    DestroyImmediate(_view);
                }
                _view = Helper.Clone(ResStorage.GetPrefab(name), transform);
                _view.name = name;
            }
            _view.SetActive(true);

            var pos = _view.transform.position;
            // Scrolls left as the checkpoints position grows: offset -5, size 85 and Pos 2 give x
            // = -175.
            pos.x = _offset - ((LevelsWnd)(ScreenManager.CurManager.GetScreen("checkpoints"))).Pos * _size;
            _view.transform.position = pos;
        }
        else
        {
            if (_view != null)
            {
                _view.SetActive(false);
            }
        }
    }
}
