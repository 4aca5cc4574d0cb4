/*
 * Once its object reaches z of zero or below, switches the shared rain effect to _isOn and hides
 * itself.
 */
using UnityEngine;

class RainView : ExtMonoBeh
{
    [SerializeField]
    private bool _isOn;

    private Transform _self;

    void Awake()
    {
        _self = this.transform;
    }

    void Update()
    {
        if (_self.position.z <= 0)
        {
            GameContext.Instance.RainFx.SetActive(_isOn);
            Visible = false;
        }
    }
}
