/*
 * Jumps the body toward target, an offset from its position, peaking at height: activation sets
 * the Jump view and applies one velocity change, and Update disables the action once the body
 * starts falling.
 */
using UnityEngine;



public class EnemyJumpAction : MonoBehaviour
{
    private Decision Condition = Decision.RequestOccupy;
	private ViewParameter viewParameter;

	private float timer;
	public float height;
	public Vector3 target = Vector3.zero;

	private void Awake()
	{
		viewParameter = ViewParameter.Attach(gameObject);
	}

	private void OnActivate()
	{
		viewParameter.view = "Jump";
		AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("General/Charactors/Enemies/res/SE/EnemyJump"), transform.position);
		float h = target.y;
		// target keeps y zeroed after this, so set the full target again before each activation.
		target.y = 0.0f;
		float d = target.magnitude;
		if (d > 0.0f)
		{	
			Vector3 velocity = Vector3.Normalize(target);
			// Flight time is rise to the apex plus fall to target level, each sqrt(2H/g); g 9.81,
			// height 2 and a level target give about 1.28 s, and height below target.y yields NaN.
			float T = 1.0f/(Mathf.Sqrt(Physics.gravity.magnitude / 2) / 
			              (Mathf.Sqrt(height) + Mathf.Sqrt(height - h)));
			velocity *= d/T;
			velocity.y = Mathf.Sqrt(2 * Physics.gravity.magnitude * height);
			rigidbody.AddForce(velocity, ForceMode.VelocityChange);
		}
		else
		{
			rigidbody.AddForce(Vector3.up * Mathf.Sqrt(2 * Physics.gravity.magnitude * height), ForceMode.VelocityChange);
		}
	}

	private void Update()
	{
		if (rigidbody.velocity.y < 0)
		{
			this.enabled = false;
		}
	}

	private void OnDeactivate()
	{
		viewParameter.view = null;
	}

}
