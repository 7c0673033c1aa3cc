/*
 * Assigns the clip to the music singleton on every frame that all listed flags read true; an empty
 * flag list counts as true.
 */
using UnityEngine;

public class ChangeMusicReactor : MonoBehaviour 
{
	private Mediator mediator;
	public AudioClip clip;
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
			MusicSingleton.clip = clip;	
		}
	}
}
