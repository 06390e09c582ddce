/*
 * One-shot trigger: a Player-tagged collider entering it moves swappoint to its pose, then it
 * destroys itself.
 */
using UnityEngine;

public class PointCheck : MonoBehaviour {
		
	public Transform swappoint;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider collider){		
		if(collider.tag=="Player"){
			swappoint.position=transform.position;
			swappoint.rotation=transform.rotation;
			GameObject.Destroy(gameObject);
		}
	}
}
