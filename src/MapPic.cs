/*
 * Places, scales and fades a UI image by a 0–1 progress, interpolating between two set positions,
 * scales and alpha values.
 */
using UnityEngine;
using UnityEngine.UI;

class MapPic : ExtMonoBeh {
	[SerializeField]
	private int _posX0;

	[SerializeField]
	private int _posX1;

	[Space(5)]
	[SerializeField]
	private int _posY0;

	[SerializeField]
	private int _posY1;

	[Space(5)]
	[SerializeField]
	private float _zero;

	[Space(5)]
	[SerializeField]
	private Vector3 _scale0 = Vector3.one;

	[SerializeField]
	private Vector3 _scale1 = Vector3.one;

	[Space(5)]
	[SerializeField]
	private float _alpha0 = 1f;

	[SerializeField]
	private float _alpha1 = 1f;

	[Space(10)]
	[SerializeField]
	[Range(0f, 1f)]
	private float _value;

	[SerializeField]
	private bool _update;

	private Transform _self;
	private Image _image;

	private void Awake() {
		_zero = Mathf.Clamp(_zero, 0f, 1f);
		_self = transform;
		_image = GetComponent<Image>();
	}

	public float Position {
		set {
			// Progress below _zero holds the image at its start, and the rest is stretched to 0–1.
			// With _zero 0.2, an input of 0.6 gives (0.6−0.2)/0.8 = 0.5.
			_value = value < _zero ? 0f : (value - _zero) / (1f - _zero);
			OnChangeValue();
		}
	}

	private void OnChangeValue() {
		// Before Awake caches the transform, the value is stored but nothing moves.
		if(_self == null) {
			return;
		}
		Vector3 position = _self.localPosition;
		position.x = Mathf.Lerp(_posX0, _posX1, _value);
		position.y = Mathf.Lerp(_posY0, _posY1, _value);
		_self.localPosition = position;
		_self.localScale = Vector3.Lerp(_scale0, _scale1, _value);
		if(!Helper.IsEqual(_alpha0, _alpha1, 0.001f) && _image != null) {
			Color c = _image.color;
			c.a = Mathf.Lerp(_alpha0, _alpha1, _value);
			_image.color = c;
		}
	}
}
