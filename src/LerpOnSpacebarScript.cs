using UnityEngine;

public class LerpOnSpacebarScript : MonoBehaviour {
	private bool 	_isLerping;  
	private Vector3 _startPosition;
	private Vector3 _endPosition;
	private float 	_timeStartedLerping;
	
	// Control Parameters
	public 	float 	timeTakenDuringLerp = 1f;  
	public  float distanceToMove = 10f;  

	
	// When you press spacebar, this is called, kicking everything off
	void StartLerping() 
	{
		_isLerping = true;
		_timeStartedLerping = Time.time;

		//We set the start position to the current position, and the finish to distanceToMove along the world forward axis
		_startPosition = transform.position;
		_endPosition = transform.position + Vector3.forward * distanceToMove;
	}
	
	// Watches for spacebar triggering
	void Update () 
	{  
		// GetKey is true every frame the key is held, so start time and positions reset each
		// frame; the full move plays out after release.
		if(Input.GetKey(KeyCode.Space))
		{
			StartLerping();
		}
	}
	
	//Actually does the LERPing
	void FixedUpdate () 
	{
		// We want to lerp only if the spacebar is triggered (isLerping) 
		if (_isLerping) 
		{
			//We want to track our "Time taken" thus far by subtracting the time that we started from the time right now
			float timeSinceLerpStarted = Time.time - _timeStartedLerping;  
			// Runs 0 to 1 over timeTakenDuringLerp; e.g. 1 s with 0.5 s elapsed gives 0.5, so 5 of
			// 10 units.
			float Progress = timeSinceLerpStarted / timeTakenDuringLerp;  
			
			// Lerp clamps Progress above 1 to the end position.
			transform.position = Vector3.Lerp( _startPosition, _endPosition, Progress );  
			
			if (Progress >= 1.0f)
				_isLerping = false;
		}
	}  
}
