/*
 * Spins the object about the axis named in rotaionAxis, at rotationSpeed degrees per second;
 * optionally its AudioSource plays on enable and stops once no camera renders it.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour {

	public float rotationSpeed;
	public string rotaionAxis;
	public bool isAudioSource = false;
	
	// Use this for initialization
	void Start () {
	
	}
	void OnEnable()
	{
		if(isAudioSource==true)
		gameObject.GetComponent<AudioSource>().Play();
	}
	
	void OnBecameInvisible()
	{
		if(isAudioSource==true)
		gameObject.GetComponent<AudioSource>().Stop();
	}
	// Update is called once per frame
	void Update () {
		// Only X, Y or Z in either case rotate; Z negates the speed.
		if(rotaionAxis=="X" || rotaionAxis=="x")
		transform.Rotate(new Vector3(rotationSpeed, 0, 0) * Time.deltaTime);
		else if(rotaionAxis=="Y" || rotaionAxis=="y")
		transform.Rotate(new Vector3(0, rotationSpeed, 0) * Time.deltaTime);
		else if(rotaionAxis=="Z" || rotaionAxis=="z")
		transform.Rotate(new Vector3(0, 0, -rotationSpeed) * Time.deltaTime);
	}
	
}
