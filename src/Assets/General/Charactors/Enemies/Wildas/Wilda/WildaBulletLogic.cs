/*
 * Follows a Wilda bullet's state: Launch shows it and enables its collider, Hidden hides both, and
 * Dead destroys it.
 */
using UnityEngine;

public class WildaBulletLogic : MonoBehaviour
{

	private void Awake()
	{
		collider.enabled = false;
	}

	private void FollowState(string state)
	{
		if (state == "Hidden")
		{
			collider.enabled = false;
			renderer.enabled = false;
		}
		if (state == "Launch")
		{
			collider.enabled = true;
			renderer.enabled = true;
		}
		if (state == "Dead")
		{
			Destroy(gameObject);
		}
	}
}
