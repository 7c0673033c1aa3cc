/*
 * Raises every listed key to true in the mediator when its object is destroyed.
 */
using UnityEngine;

public class DestroyWatcher : MonoBehaviour 
{
	private Mediator mediator;
	public string[] keys;

	private void Awake()
	{
		mediator = Mediator.Attach(gameObject);	
	}

	private void OnDestroy()
	{
		for(int i = 0; i < keys.Length; ++i)
		{
			mediator.SetBool(keys[i], true);	
		}
	}
}
