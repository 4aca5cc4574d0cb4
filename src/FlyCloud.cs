/*
 * Slides the object along local x at _speed per second; once it passes _left or _right, it jumps
 * to the opposite bound, so it loops.
 */
using UnityEngine;

class FlyCloud : ExtMonoBeh {
	[SerializeField]
	private float _speed;

	[SerializeField]
	private float _left;

	[SerializeField]
	private float _right;

	private Transform _self;

	private void Awake() {
		_self = transform;
	}

	private void Update() {
		Vector3 position = _self.localPosition;
		position.x += _speed * Time.deltaTime;
		if(position.x < _left) {
			position.x = _right;
		} else if(position.x > _right) {
			position.x = _left;
		}
		_self.localPosition = position;
	}
}
