/*
 * Airborne action, chosen (Once) while the velocity is mostly vertical. Each frame it builds the
 * view name from a "Bring" prefix when holding something and a Jump or Fall suffix.
 */
using UnityEngine;
using System;

public class IoFallAction : MonoBehaviour {

	private ViewParameter viewParameter;

	private CatchListener catchListener;

	private Decision Condition()
	{
        // A normalized y above 0.7 in size means within about 45 degrees of straight up or down. A
        // zero velocity normalizes to zero, so a resting body stays Idle.
        if (Mathf.Abs(Vector3.Normalize(rigidbody.velocity).y) > 0.7f)
        {
            return Decision.Once;
        }
		return Decision.Idle;
	}

	private void Awake()
	{
		viewParameter = ViewParameter.Attach(gameObject);
		catchListener = CatchListener.Attach(gameObject);
	}

	private void OnActivate()
	{
		viewParameter.view = "Fall";
	}

	private void Update()
	{
		if (catchListener.state == CatchListener.CatchState.Catched)
		{
			viewParameter.view = "Bring";
		}
		else
		{
			viewParameter.view = string.Empty;
		}
        // The possible results are "Jump", "Fall", "BringJump" and "BringFall".
        if (rigidbody.velocity.y > 0)
        {
            viewParameter.view += "Jump";
        }
        else
        {
            viewParameter.view += "Fall";
        }
	}
	
	private void OnDeactivate()
	{
		viewParameter.view = null;
	}

}
