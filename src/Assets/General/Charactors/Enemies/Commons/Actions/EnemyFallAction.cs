/*
 * Plays the Fall view while the body moves mostly vertically: Condition fires once the normalized
 * velocity's vertical part exceeds 0.9, and Update disables the component when that no longer
 * holds. Meanwhile FixedUpdate pushes along the public velocity vector while the body's velocity
 * dotted with it stays at or below maxSpeed.
 */
using UnityEngine;

public class EnemyFallAction : MonoBehaviour {
	
	private ViewParameter viewParameter;
	
	private float timer;
	private float maxSpeed = 4.0f;
	private float maxForce = 30.0f;
	public Vector3 velocity = Vector3.zero;
	
	private Decision Condition()
	{
		if (Mathf.Abs(Vector3.Normalize(rigidbody.velocity).y) > 0.9f) {
			return Decision.Once;
		}
		return Decision.Idle;
	}
	
	private void Awake()
	{
		viewParameter = ViewParameter.Attach(gameObject);
	}
	
	private void OnActivate()
	{
		viewParameter.view = "Fall";
	}
	
	private void Update()
	{
		if (Condition() == Decision.Idle)
		{
			this.enabled = false;
		}
	}
	
	private void FixedUpdate()
	{
		if (this.enabled && Vector3.Dot(rigidbody.velocity, velocity) <= maxSpeed)
		{
			rigidbody.AddForce(velocity * maxForce);
		}
	}
	
	private void OnDeactivate()
	{
		viewParameter.view = null;
	}
}
