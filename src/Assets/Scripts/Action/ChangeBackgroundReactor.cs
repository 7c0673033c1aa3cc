/*
 * Once every listed flag reads true, sets the shared background texture and removes this
 * component, so the swap happens only once.
 */
using UnityEngine;

public class ChangeBackgroundReactor : MonoBehaviour 
{
	private Mediator mediator;
	public string[] flags;
	public Texture2D texture;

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
			GraphicsSingleton.background = texture; 
			Destroy(this);
		}
	}
}
