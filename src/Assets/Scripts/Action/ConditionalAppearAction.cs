/*
 * Shows or hides this object to match whether all flags are true, polling from a spawned helper
 * object so the checks continue while the target is inactive.
 */
using UnityEngine;

public class ConditionalAppearAction : MonoBehaviour 
{
	private Mediator mediator;
	private GameObject obj;
	private bool isImplementor = false;
	public string[] flags;

	private void Appear()
	{
		bool result = true;
		for (int i = 0; i < flags.Length; ++i)
		{
			result &= mediator.GetBool(flags[i], false);	
		}
		
		if (obj!=null && obj.active!=result)
		{
			obj.SetActiveRecursively(result);
		}
	}

	private void Start() 
	{
		if (isImplementor)
		{
			mediator = Mediator.Attach(gameObject);
			Appear();
		}
		else
		{
			// Unity does not call Update on inactive objects, so the polling runs on this separate
			// helper.
			GameObject appearer = new GameObject("appearer");
			ConditionalAppearAction action = appearer.AddComponent<ConditionalAppearAction>();
			action.isImplementor = true;
			action.obj = gameObject;
			action.flags = flags;
		}
	}

	private void Update() 
	{
		if (isImplementor)
		{
			Appear();
		}
	}
}
