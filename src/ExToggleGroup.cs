/*
 * At Awake, subscribes to every ExToggle beneath it. When one turns on, it turns the others off,
 * so at most one stays on.
 */
using UnityEngine;

[ExecuteInEditMode]
class ExToggleGroup:ExtMonoBeh
{
    ExToggle[] _togles;

    void Awake()
    {
        _togles = GetComponentsInChildren<ExToggle>();
        for(int i = 0; i < _togles.Length; i+=1)
        {
            var t = _togles[i];
            t.OnChange += OnTogleChange;
        }
    }

    void OnTogleChange(ExToggle toogle)
    {
        if(toogle.IsOn)
        {
            for(int i = 0; i < _togles.Length; i+=1)
            {
                if(_togles[i].IsOn && _togles[i] != toogle)
                {
                    // Setting false re-enters OnTogleChange, which returns because that toggle is
                    // now off.
                    _togles[i].IsOn = false;
                }
            }
        }
    }
}
