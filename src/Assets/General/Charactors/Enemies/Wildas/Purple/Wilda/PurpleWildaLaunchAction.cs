/*
 * Fires 20 pooled bullets one at a time in a widening spiral while the action runs. Awake creates
 * the bullets hidden, Update releases them on a 0.1 s schedule and disables itself after 4 s, and
 * OnDeactivate hides every bullet again.
 */
using UnityEngine;
using System.Collections.Generic;

public class PurpleWildaLaunchAction : MonoBehaviour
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
		// Bullet k leaves once timer exceeds 0.1k s, so all 20 go within about 1.9 s; the loop
		// catches up after long frames.
		while(timer * 2.0f > actionStep * attackPeriod / bulletCount && actionStep < bulletCount)
		{
			GameObject bullet = bullets[actionStep];
			bullet.transform.position = transform.position;
			// The angle grows with k squared: k 0 gives -90 degrees, k 10 gives 0 and k 19 about
			// 235, so the spacing widens as the burst goes on; speed is 2.
			bullet.rigidbody.velocity = Quaternion.AngleAxis(360.0f * actionStep * actionStep / bulletCount / bulletCount - 90.0f, Vector3.up) * Vector3.ClampMagnitude(direction, 1.0f) * 2.0f;
			bullet.BroadcastMessage("FollowState", "Launch", SendMessageOptions.DontRequireReceiver);
			
			actionStep++;
		}
		
		// Disables itself once timer exceeds 4 s, about two seconds after the last bullet.
		if(attackPeriod < timer)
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
