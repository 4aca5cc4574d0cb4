/*
 * Passes one 0–1 progress value to every MapPic found under it at Awake; each applies its own
 * _zero offset and ranges.
 */
using UnityEngine;

class MapPicContainer : ExtMonoBeh {
	[SerializeField]
	[Range(0f, 1f)]
	private float _value;

	[SerializeField]
	private bool _update;

	private MapPic[] _pics;

	private void Awake() {
		_pics = GetComponentsInChildren<MapPic>();
	}

	private void OnChangeValue() {
		for(int i = 0; i < _pics.Length; i++) {
			_pics[i].Position = _value;
		}
	}

	public float Position {
		get {
			return _value;
		}
		set {
			_value = value;
			OnChangeValue();
		}
	}
}
