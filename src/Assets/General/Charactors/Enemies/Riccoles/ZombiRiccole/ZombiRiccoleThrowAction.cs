/*
 * On activation, spawns a bomb at this enemy and launches it toward target. It applies the reverse
 * impulse, scaled by 20, to this enemy, and shows the Throw view until deactivation.
 */
using UnityEngine;

public class ZombiRiccoleThrowAction : MonoBehaviour
{
	ViewParameter viewParameter;
	
	void Awake()
	{
		viewParameter = ViewParameter.Attach(gameObject);
	}

	float timer;
	public Vector3 target;
	
	Decision Condition = Decision.RequestOnce;

	void OnActivate()
	{
		timer = 0.0f;
		viewParameter.view = "Throw";
		
		// Example: a target of length 2 gives timeRatio 0.3 and goal = target / 0.3, y gains about
		// 1.47 with gravity y of -9.81, and the result is capped at length 0.03.
		float timeRatio = target.magnitude * 0.15f;
		Vector3 goal = target / timeRatio;
		goal.y += Mathf.Abs(Physics.gravity.y) * timeRatio / 2.0f;
		goal = Vector3.ClampMagnitude(goal, 0.03f);
		
		GameObject bullet = (GameObject)Instantiate(Resources.Load("General/Charactors/Enemies/Riccoles/Riccole/RiccoleBomb"));
		bullet.transform.position = transform.position;
		bullet.rigidbody.AddForce(goal, ForceMode.Impulse);
		
		rigidbody.AddForce(-goal * 20.0f, ForceMode.Impulse);
	}
	
	void OnDeactivate()
	{
		viewParameter.view = null;
	}
}
