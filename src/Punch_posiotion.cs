/*
 * Bounces this object with an iTween punch and shoves a Player that collides with it.
 */
using UnityEngine;

public class Punch_posiotion : MonoBehaviour {
	
	private Vector3 otherVelocity;
	private float bounce=3.0f;
	private float magnitude=5.0f;
	
	void OnCollisionEnter (Collision other)
	{
		if(other.gameObject.tag == "Player")
		{
			iTween.PunchPosition(gameObject,iTween.Hash("y",bounce,"time",0.25));
			otherVelocity=other.rigidbody.velocity.normalized;
			// Impulse size is 5 times deltaTime along the player's normalized velocity, e.g. 0.1
			// when deltaTime is 0.02.
			other.rigidbody.AddForce(otherVelocity*magnitude*Time.deltaTime,ForceMode.Impulse);			
		}
	}
}
