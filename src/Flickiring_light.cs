/*
 * Blinks linkedLight endlessly with two coroutines that start each other.
 */
using UnityEngine;
using System.Collections;

public class Flickiring_light : MonoBehaviour {

	public Light linkedLight;
	
	void Start () 
	{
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
		// Starting the other coroutine last keeps the loop going, with 3 seconds lit and 1.5
		// seconds dark.
		StartCoroutine(LightOnAfter (1.5f));
		
	}
}
