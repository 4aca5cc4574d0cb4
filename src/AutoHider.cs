/*
 * Hidden from Awake; Activate shows the object and creates a TweenWait of the serialized delay
 * whose callback hides it again, handing the previous wait to TimersManager.Remove first.
 */
using UnityEngine;

class AutoHider : ExtMonoBeh
{
    [SerializeField] float _delay;
    IHaveUpdate _tween;
    Transform _self;

    void Awake()
    {
        _self = transform;
        Visible = false;
    }

    public void Activate()
    {
        if(_self == null)
        {
            Visible = true;
        }
        Visible = true;
        TimersManager.Remove(_tween);
        _tween = new TweenWait(_delay, x => { Visible = false; });
    }

    public Vector3 LocalPos
    {
        get { return _self.localPosition; }
        set { _self.localPosition = value; }
    }
}
