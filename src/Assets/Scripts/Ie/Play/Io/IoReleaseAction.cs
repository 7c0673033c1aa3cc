/*
 * Release action. If something is held, it shows Release and lets go; otherwise it disables itself
 * at once. It ends after about 0.25 s.
 */
using UnityEngine;

public class IoReleaseAction : MonoBehaviour {

	private Vector3 damageDirection = Vector3.zero;

	private Decision Condition = Decision.RequestOccupy;

	private CatchListener catchListener;

	private ViewParameter viewParameter;

	private float timer;

	private void Awake()
	{
		catchListener = CatchListener.Attach(gameObject);
		viewParameter = ViewParameter.Attach(gameObject);
	}

	private void OnActivate()
	{
		viewParameter.view = null;
		if (catchListener.state == CatchListener.CatchState.Catched)
		{
			viewParameter.view = "Release";
			catchListener.Release();
		}
		else
		{
			// With nothing held, the action ends right away.
			enabled = false;
		}
		timer = 0;
	}

	private void Update()
	{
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
