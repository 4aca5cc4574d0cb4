/*
 * Toggle clicked through a Button on the same object. Each frame it shows one of two objects by
 * state, and it reports changes through OnChange. Inside an ExToggleGroup, a click cannot turn an
 * already-on toggle off.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[ExecuteInEditMode]
class ExToggle:ExtMonoBeh
{
    /// <summary>
    /// Starts as an empty delegate, so it is invoked without a null check; ExToggleGroup attaches
    /// its handler with +=.
    /// </summary>
    public UnityAction<ExToggle> OnChange = a => {};

    [SerializeField] GameObject _active;
    [SerializeField] GameObject _notActive;
    [SerializeField] bool _isOn;
    
    ExToggleGroup _group;
    void Awake()
    {
        _group = GetComponentInParent<ExToggleGroup>();
        var btn = GetComponent<Button>();
        if(btn != null)
        {
            btn.onClick.AddListener(OnClick);
        }
    }

    void OnClick()
    {
        if(_isOn && _group != null)
        {
            return;
        }
        _isOn = !_isOn;
        OnChange(this);
    }

    void Update()
    {
        if(_active != null)
        {
            _active.SetActive(_isOn);
        }
        if(_notActive != null)
        {
            _notActive.SetActive(!_isOn);
        }
    }

    public bool IsOn
    {
        get{ return _isOn; }
		set{ 
			_isOn = value;
			// Refreshes the visuals at once instead of waiting for Update, then notifies even if
			// the value did not change.
			Update();
			OnChange(this);
		}
	}
}
