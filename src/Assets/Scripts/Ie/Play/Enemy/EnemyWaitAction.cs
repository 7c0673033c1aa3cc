/*
 * Wait action that shows viewName when activated, disables itself after period seconds, and clears
 * the view on deactivation.
 */
using UnityEngine;

public class EnemyWaitAction : MonoBehaviour {

	private Decision Condition = Decision.RequestOccupy;

	private ViewParameter viewParameter;

	private float timer;

	public string viewName = "Wait";

	public float period = 1.0f;

	private void Awake()
	{
		viewParameter = ViewParameter.Attach(gameObject);
	}

	private void OnActivate()
	{
		viewParameter.view = viewName;
		timer = 0;
	}

	private void Update()
	{
		// The check comes before the increment, so disabling happens on the first frame after
		// timer exceeds period.
		if (timer > period)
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
