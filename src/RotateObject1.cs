using UnityEngine;

public class RotateObject1 : MonoBehaviour {

	public float rotationSpeed;
	public string rotaionAxis;
	public Transform target;
	private float currentSpeed;
	public GameObject SpeedNeedle;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
