/*
 * Movement action. IoLogic sets velocity and then requests it. Update chooses the view in this
 * order: vertical speed above 1 gives Jump, below -1 gives Fall, water gives Swim, holding gives
 * BringWalk, and otherwise Walk. FixedUpdate pushes along velocity until speed in that direction
 * reaches maxSpeed.
 */
using UnityEngine;

public class IoMoveAction : MonoBehaviour {

	private Decision Condition = Decision.RequestOnce;

	private WaterListener waterListener;

	private CatchListener catchListener;

	private ViewParameter viewParameter;

	public Vector3 velocity = Vector3.zero;

	public float maxSpeed = 1.6f;

	public float maxForce = 30;

	private void Awake()
	{
		waterListener = WaterListener.Attach(gameObject);
		catchListener = CatchListener.Attach(gameObject);
		viewParameter = ViewParameter.Attach(gameObject);
	}

	private void OnActivate()
	{
		viewParameter.view = "Move";
	}

	private void Update()
	{
		if (rigidbody.velocity.y > 1)
		{
			viewParameter.view = "Jump";
		}
        else if (rigidbody.velocity.y < -1)
        {
            viewParameter.view = "Fall";
        }
        else if (waterListener.positive)
		{
			viewParameter.view = "Swim";
		}
        else if (catchListener.state == CatchListener.CatchState.Catched)
        {
            viewParameter.view = "BringWalk";
        }
        else
        {
            viewParameter.view = "Walk";
		}
	}

	private void FixedUpdate()
	{
		// For velocity (1,0,0) and a body moving at x=1.0, the dot product is 1.0, which is at
		// most 1.6, so a force of 30 is applied; at x=2.0 no force is applied. A longer velocity
		// vector scales both the dot product and the force.
		if (enabled && Vector3.Dot(rigidbody.velocity, velocity) <= maxSpeed)
		{
			rigidbody.AddForce(velocity * maxForce);
		}
	}
	
	private void OnDeactivate()
	{
		viewParameter.view = null;
		rigidbody.drag = 0;
	}

}
