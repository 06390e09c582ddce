/*
 * Blinks linkedLight endlessly, two coroutines starting each other in turn.
 */
using UnityEngine;
using System.Collections;

public class Flickiring : MonoBehaviour {

	public Light linkedLight;
	
	void Start () 
	{
		// First switch-on waits 2 seconds; each later cycle is 3 seconds on, 1.5 off.
		StartCoroutine(LightOnAfter (2.0f));
	}
	
	private IEnumerator LightOnAfter(float t) 
	{
		yield return new WaitForSeconds (t);
		linkedLight.enabled = true;
		StartCoroutine(LightOffAfter(3.0f));
		
	}
	
	private IEnumerator LightOffAfter(float t) 
	{
		yield return new WaitForSeconds (t);
		linkedLight.enabled = false;
		StartCoroutine(LightOnAfter (1.5f));
		
	}
}
