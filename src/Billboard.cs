using UnityEngine;

// Attach this script as a parent to a 3D text to make it
// always face the current camera.
public class Billboard : MonoBehaviour {
	void Update() {
		if(Camera.current != null) {
			// Camera.current is null outside camera rendering, so the facing is left unchanged
			// then.
			transform.LookAt(transform.position + Camera.current.transform.rotation * Vector3.back, Camera.current.transform.rotation * Vector3.up);
		}
	}
}
