/*
 * Gives the enemy a short flight: Condition is a field fixed at RequestOccupy, activation shows
 * the Fly view and kicks the body once, and Update disables the component after 0.2 seconds.
 */
using UnityEngine;

public class EnemyFlyAction : MonoBehaviour {
    private Decision Condition = Decision.RequestOccupy;
	
	private ViewParameter viewParameter;

	private float timer;
	private float maxSpeed = 5.0f;

	public Vector3 direction;

	private void Awake()
	{
		viewParameter = ViewParameter.Attach(gameObject);
	}

	private void OnActivate()
	{
		timer = 0.0f;
		viewParameter.view = "Fly";
		// Caps the length at one and then scales it, so (3,0,4) becomes (3.6,0,4.8), a velocity
		// change of 6.
		direction = Vector3.ClampMagnitude(direction, 1.0f) * 6.0f;
		rigidbody.AddForce(direction, ForceMode.VelocityChange);
	}

	private void Update()
	{
		if (timer > 0.2f)
		{
			this.enabled = false;
		}
		timer += Time.deltaTime;
	}

	private void FixedUpdate()
	{
	}

	private void OnDeactivate()
	{
		viewParameter.view = null;
	}
}
