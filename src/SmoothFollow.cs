using UnityEngine;

public class SmoothFollow : MonoBehaviour {

	// The target we are following
	public static Transform target;
	// The distance in the x-z plane to the target
	public float distance = 0.2f;
	// the height we want the camera to be above the target
	public float height = 0.08f;
	/// <summary>
	/// This value is multiplied by deltaTime to give the Lerp fraction. At 60 fps, 70/60 ≈ 1.17,
	/// which Mathf.Lerp clamps to 1, so the height snaps. Rotation moves about 10/60 ≈ 0.17 of the
	/// gap per frame.
	/// </summary>
	public float heightDamping =  70;
	public float rotationDamping =  10;

	private Transform transform;

	public Camera camMain;

	public int carNo=5;
	void Start () 
	{

		transform = gameObject.transform;
		// The truck named "player" plus main.selectedCar must be active, or .transform throws.
		// Distance and height below come from the selectedcar pref that main saves.
		target = GameObject.Find ("player" + main.selectedCar).transform;
		// Every case sets 10 and 5. Any other value keeps the inspector values.
		switch (PlayerPrefs.GetInt ("selectedcar")) {
		case 0:
			distance = 10f;
			height = 5f;
			break;
		case 1:
			distance = 10f;
			height = 5f;
			break;
		case 2:
			distance = 10f;
			height = 5f;
			break;
		case 3:
			distance = 10f;
			height = 5f;
			break;
		case 4:
			distance = 10f;
			height = 5f;
			break;
		}
	}




	void LateUpdate () {
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;

		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;

		// Set the height of the camera
		Vector3 temppos = transform.position;
		temppos.y = currentHeight;

		transform.position = temppos;

		// Always look at the target
		transform.LookAt (target);
		// Replaces the LookAt result with a fixed 23° pitch, the damped yaw and no roll.
		transform.localRotation =Quaternion.Euler(23,currentRotationAngle,0);
	}
}
