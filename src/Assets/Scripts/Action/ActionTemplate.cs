/*
 * Skeleton behaviour: activation zeroes the timer and empties the view, deactivation nulls the
 * view, and Condition always decides Idle.
 */
using UnityEngine;

public class ActionTemplate : MonoBehaviour 
{
	private ViewParameter viewParameter;
	private float timer = 0.0f;	
	
	/// calculate decision data
	private Decision Condition()
	{		
		return Decision.Idle;	
	}
	
	private void Awake()
	{
		viewParameter = ViewParameter.Attach(gameObject);
	}
	
	/// Initialize variables, etc.
	private void OnActivate()
	{
		timer = 0.0f;
		viewParameter.view = string.Empty;
	}

	private void Update()
	{
		// Accumulates seconds since the last OnActivate.
		timer += Time.deltaTime;	
	}

	private void FixedUpdate()
	{
	}
	
	/// State reset
	private void OnDeactivate()
	{
		viewParameter.view = null;
	}
}
