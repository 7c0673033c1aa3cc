/*
 * Spawns a bubble projectile at this enemy when the action activates and shows the Throw view
 * until deactivation; the launch velocity comes only from the horizontal part of target.
 */
using UnityEngine;

public class BubbleRiccoleThrowAction : MonoBehaviour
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
		
		GameObject bullet = (GameObject)Instantiate(Resources.Load("General/Charactors/Enemies/Riccoles/BubbleRiccole/RiccoleBubble"));
		bullet.transform.position = transform.position;
		
		// Horizontal aim is capped at length 10 and the vertical part is forced to -15: target
		// (12,5,16) becomes (6,-15,8).
		Vector3 goal = target;
		goal.y = 0.0f;
		goal = Vector3.ClampMagnitude(goal, 10.0f);
		goal.y = -15.0f;
		bullet.rigidbody.AddForce(goal,ForceMode.VelocityChange);
	}
	
	void OnDeactivate()
	{
		viewParameter.view = null;
	}
}
