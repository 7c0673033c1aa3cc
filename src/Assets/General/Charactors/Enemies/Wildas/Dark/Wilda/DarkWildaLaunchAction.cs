/*
 * Fires a fan of pooled bullets while the action runs. Awake creates 20 bullets as hidden
 * children. OnActivate resets the step counter and timer. Update releases mirrored pairs on a
 * schedule and disables the component after two seconds. OnDeactivate hides every bullet again.
 */
using UnityEngine;
using System.Collections.Generic;

public class DarkWildaLaunchAction : MonoBehaviour
{
	ViewParameter viewParameter;
	
	public Vector3 direction = Vector3.zero;
	
	Decision Condition = Decision.RequestOccupy;
	
	float timer;
	
	int actionStep;

	List<GameObject> bullets;
	int bulletCount = 20;

	float attackPeriod = 4.0f;
	
	void Awake()
	{
		viewParameter = ViewParameter.Attach(gameObject);

		// The pool is filled once here and reused on every launch; bullets are moved and re-shown,
		// not created.
		bullets = new List<GameObject>(bulletCount);
		for(int i = 0; i < bulletCount; i++)
		{
			GameObject bullet = (GameObject)Instantiate(Resources.Load("General/Charactors/Enemies/Wildas/Wilda/WildaBullet"));
			bullets.Add(bullet);
			bullet.transform.parent = transform;
			bullet.BroadcastMessage("FollowState", "Hidden", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnActivate()
	{
		timer = 0.0f;
		viewParameter.view = "Launch";
		
		actionStep = 0;
	}
	
	void Update()
	{
		// Releases one pair every 0.2 s (4 / 20) for steps 0 to 9, ten pairs in all; the while
		// lets a long frame release several overdue pairs.
		while(timer > actionStep * attackPeriod / bulletCount && actionStep * 2 < bulletCount)
		{
			GameObject bullet = bullets[actionStep * 2];
			bullet.transform.position = transform.position;
			// Pair k turns the direction, capped at length 1, by +9k and -9k degrees at speed 5,
			// so step 9 spreads to ±81 degrees.
			bullet.rigidbody.velocity = Quaternion.AngleAxis(180.0f * actionStep / bulletCount, Vector3.up) * Vector3.ClampMagnitude(direction, 1.0f) * 5.0f;
			bullet.BroadcastMessage("FollowState", "Launch", SendMessageOptions.DontRequireReceiver);
			
			GameObject bulletWing = bullets[actionStep * 2 + 1];
			bulletWing.transform.position = transform.position;
			bulletWing.rigidbody.velocity = Quaternion.AngleAxis(-180.0f * actionStep / bulletCount, Vector3.up) * Vector3.ClampMagnitude(direction, 1.0f) * 5.0f;
			bulletWing.BroadcastMessage("FollowState", "Launch", SendMessageOptions.DontRequireReceiver);
			
			actionStep++;
		}
		
		// Stops once timer exceeds 2 s (half of attackPeriod), after the last pair at about 1.8 s.
		if(attackPeriod < timer * 2.0f)
		{
			enabled = false;
		}
		timer += Time.deltaTime;
	}
	
	void OnDeactivate()
	{
		viewParameter.view = null;
		for(int i = 0; i < bulletCount; i++)
		{
			bullets[i].BroadcastMessage("FollowState", "Hidden", SendMessageOptions.DontRequireReceiver);
		}
	}
}
