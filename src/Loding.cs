/*
 * Starts loading the scene named "gameplay" in the background 0.2 seconds after this object
 * starts.
 */
using UnityEngine;
using System.Collections;

public class Loding : MonoBehaviour {
	
	public GameObject loadingImage;
	
	AsyncOperation async;

	void Start () {
		StartCoroutine(LoadNewScene());
	
	}
	
	void Update () {
		
	}
	
	IEnumerator LoadNewScene()
	{
		yield return new WaitForSeconds(0.2f);
		Application.LoadLevelAsync("gameplay");
		
	}
}
