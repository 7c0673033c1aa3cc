/*
 * Catch action that takes over (Occupy) when the catch listener reports Catchable. On activation
 * it shows the Catch view and calls Catch. It ends itself after about 0.25 s and clears the view.
 */
using UnityEngine;

public class IoCatchAction : MonoBehaviour {

	private Vector3 damageDirection = Vector3.zero;

	private CatchListener catchListener;

	private ViewParameter viewParameter;

	private float timer;

	private Decision Condition()
	{
		if (catchListener.state == CatchListener.CatchState.Catchable)
		{
			return Decision.Occupy;
		}
		return Decision.Idle;
	}

	private void Awake()
	{
		catchListener = CatchListener.Attach(gameObject);
		viewParameter = ViewParameter.Attach(gameObject);
	}

	private void OnActivate()
	{
		viewParameter.view = null;
		viewParameter.view = "Catch";
		catchListener.Catch();
		timer = 0;
	}

	private void Update()
	{
		// The timer is checked before it is incremented, so disabling lands one frame after 0.25 s
		// is exceeded.
		if (timer > 0.25f)
		{
			enabled = false;
		}
		timer += Time.deltaTime;
	}
	
	private void OnDeactivate()
	{
		viewParameter.view = null;
	}


}
