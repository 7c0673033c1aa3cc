/*
 * Destroys its object once more than period seconds have passed since this component started
 * updating.
 */
using UnityEngine;

public class CountDestroyAction : MonoBehaviour 
{
	/// <summary>
	/// Reuses an existing component instead of adding a second one.
	/// </summary>
	public static CountDestroyAction Attach(GameObject obj)
	{
		CountDestroyAction action = obj.GetComponent<CountDestroyAction>();
		if (action == null)
		{
			return obj.AddComponent<CountDestroyAction>();	
		}
		return action;
	}
	
	public float period = 1.0f;
	private float timer = 0.0f;

	private void Update() 
	{
		timer += Time.deltaTime;
		if (timer > period)
		{
			Destroy(gameObject);	
		}
	}
}
