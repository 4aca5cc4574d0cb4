/*
 * Shows the rounded frame rate each time more than a second accumulates, e.g. 61 frames in 1.02s
 * gives 60; starts inactive.
 */
using UnityEngine;
using UnityEngine.UI;

class FpsData:MonoBehaviour{
	public Text Fps;

	int _frameCount = 0;
	float _dt = 0.0f;

	void Awake(){
		gameObject.SetActive (false);
	}

	void Update(){
		++_frameCount;
		_dt += Time.deltaTime;
		if (_dt > 1.0f) {
			int fps = Mathf.RoundToInt(_frameCount / _dt);
			Fps.text = "fps:" + fps;
		
			_frameCount = 0;
			_dt = 0.0f;
			transform.SetAsLastSibling();
		}
	}
}
