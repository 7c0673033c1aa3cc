/*
 * Destroys its object on the first frame that all listed flags are true; an empty flag list
 * destroys it on its first Update.
 */
using UnityEngine;

public class DestroyReactor : MonoBehaviour 
{
	private Mediator mediator;
	public string[] flags;

	private void Awake()
	{
		mediator = Mediator.Attach(gameObject);
	}

	private void Update() 
	{
		bool react = true;
		for (int i = 0; i < flags.Length; ++i)
		{
			react &= mediator.GetBool(flags[i], false);	
		}
		
		if (react)
		{
			Destroy(gameObject);
		}
	}
}
