using UnityEngine;

public class RotateCheck_point : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// The collider is disabled after the first player contact, so the 90° z-turn happens only
	/// once.
	/// </summary>
	void OnTriggerEnter(Collider collider)
	{
		if(collider.tag=="Player")
		{
			transform.Rotate(0,0,90);
			gameObject.GetComponent<Collider>().enabled=false;
		}
	}
}
