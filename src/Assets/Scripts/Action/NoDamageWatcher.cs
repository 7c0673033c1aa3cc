/*
 * Starts with all keys true and clears them once the ally listener reports damage; nothing here
 * sets them true again.
 */
using UnityEngine;

public class NoDamageWatcher : MonoBehaviour 
{
	private Mediator mediator;
	private AllyListener listener;
	public string[] keys;

	private void Awake()
	{
		listener = AllyListener.Attach(gameObject);
		// Uses the largest possible radius, so distance never limits the listener.
		listener.radius = float.MaxValue;
		mediator = Mediator.Attach(gameObject);
		for (int i = 0; i < keys.Length; ++i)
		{								
			 mediator.SetBool(keys[i], true);
		}
	}

	private void Update()
	{
		if (listener.State == AllyState.Damaged)
		{
			for (int i = 0; i < keys.Length; ++i)
			{								
				mediator.SetBool(keys[i], false);
			}
		}
	}
}
