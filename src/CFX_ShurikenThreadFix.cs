using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour {

	ParticleSystem[] systems;

	/// <summary>
	/// Emission is off for the first frame, then turned back on and played.
	/// </summary>
	void OnEnable ()
	{
		//Cache particle system components
		systems = GetComponentsInChildren<ParticleSystem>();
		//Disable all components
		foreach(ParticleSystem ps in systems)
		{
			ps.enableEmission = false;
		}
		
		//Wait 1 frame until the game object is updated
		StartCoroutine("WaitFrame");
	}
	
	IEnumerator WaitFrame()
	{
		yield return null;
		
		// Only systems cached at enable are restarted.
		foreach(ParticleSystem ps in systems)
		{
			ps.enableEmission = true;
			ps.Play(true);
		}
	}
}
