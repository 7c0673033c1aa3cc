/*
 * Fires a mirrored fan of pooled bullets: Awake spawns 20 hidden bullets parented to this object,
 * OnActivate resets the clock, Update releases them in pairs and disables itself after 2 s, and
 * OnDeactivate hides every bullet again.
 */
using UnityEngine;
using System.Collections.Generic;

public class RedWildaLaunchAction : MonoBehaviour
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
		// Both sides of the test are doubled, so a pair is due every 0.1 s and only 10 pairs
		// exist; the while loop catches up when one frame spans several intervals.
		while (timer * 2.0f > actionStep * attackPeriod / bulletCount && actionStep*2 < bulletCount)
		{
			GameObject bullet = bullets[actionStep * 2];
			GameObject bulletWing = bullets[actionStep * 2 + 1];

			bullet.transform.position = transform.position;
            // Step 0 aims 90 degrees to either side of direction and each step closes both by 9
            // degrees, so step 9 sits at -9 and +9; speed is 5 times direction clamped to length
            // 1.
            bullet.rigidbody.velocity = Quaternion.AngleAxis(180.0f * actionStep / bulletCount - 90.0f, Vector3.up) * Vector3.ClampMagnitude(direction, 1) * 5.0f;
			bullet.BroadcastMessage("FollowState", "Launch", SendMessageOptions.DontRequireReceiver);
			bulletWing.transform.position = transform.position;
			bulletWing.rigidbody.velocity = Quaternion.AngleAxis(-180.0f * actionStep / bulletCount + 90.0f, Vector3.up) * Vector3.ClampMagnitude(direction, 1) * 5.0f;
			bulletWing.BroadcastMessage("FollowState", "Launch", SendMessageOptions.DontRequireReceiver);
			actionStep++;
		}
		if (attackPeriod < timer*2.0f){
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
