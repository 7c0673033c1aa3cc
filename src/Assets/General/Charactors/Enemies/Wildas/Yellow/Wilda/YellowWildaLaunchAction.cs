/*
 * Fires a rising spiral of pooled bullets: Awake spawns 20 hidden bullets parented here,
 * OnActivate resets the clock, Update releases one every 0.2 s and disables itself after 4 s, and
 * OnDeactivate hides them all.
 */
using UnityEngine;
using System.Collections.Generic;

public class YellowWildaLaunchAction : MonoBehaviour
{
    private Decision Condition = Decision.RequestOccupy;

	private ViewParameter viewParameter;

	private float timer;
	private int actionStep;

	private List<GameObject> bullets;

    public Vector3 direction = Vector3.zero;
	private int bulletCount = 20;
	private float attackPeriod = 4.0f;

	private void Awake()
	{
		viewParameter = ViewParameter.Attach(gameObject);

		bullets = new List<GameObject>(bulletCount);
		for (int i = 0; i < bulletCount; i = i + 1) {
			GameObject bullet = (GameObject)Instantiate(Resources.Load("General/Charactors/Enemies/Wildas/Wilda/WildaBullet"));
			bullets.Add(bullet);
			bullet.transform.parent = transform;
			bullet.BroadcastMessage("FollowState", "Hidden",SendMessageOptions.DontRequireReceiver);
		}
	}

	private void OnActivate()
	{
		timer = 0.0f;
		viewParameter.view = "Launch";
		actionStep = 0;
	}

	private void Update()
	{
		while (timer > actionStep * attackPeriod / bulletCount && actionStep < bulletCount)
		{
			GameObject bullet = bullets[actionStep];

            // Direction is flattened and clamped to length 1, then given a lift of step/7 and
            // clamped again, so later bullets climb more steeply; with a unit direction, step 7
            // gives (1,1) clamped to about 0.71 each, or about 3.5 speed both ways.
            Vector3 dirU = direction;
            dirU.y = 0.0f;
            dirU = Vector3.ClampMagnitude(dirU, 1);
            dirU.y = actionStep / 7.0f;
			bullet.transform.position = transform.position;
            // Yaw grows 9 degrees per step, sweeping half a circle from 0 to 171 degrees.
            bullet.rigidbody.velocity = Quaternion.AngleAxis(180.0f * actionStep / bulletCount, Vector3.up) * Vector3.ClampMagnitude(dirU, 1) * 5.0f;
			bullet.BroadcastMessage("FollowState", "Launch", SendMessageOptions.DontRequireReceiver);
			actionStep++;
		}
		if (attackPeriod < timer){
			enabled = false;
		}
		timer += Time.deltaTime;
	}

	private void OnDeactivate()
	{
		viewParameter.view = null;
		for (int i = 0; i < bulletCount; i = i + 1) {
			bullets[i].BroadcastMessage("FollowState", "Hidden",SendMessageOptions.DontRequireReceiver);
		}
	}
}
