/*
 * Sets every listed flag once the object's life drops below threshold, then removes this component
 * so the flags are raised only once.
 */
using UnityEngine;

public class LessLifeWatcher : MonoBehaviour 
{
	private Mediator mediator;
	private LifeParameter param;
	public string[] flags;
	public float threshold = 1.0f;
	
	private void Awake()
	{
		mediator = Mediator.Attach(gameObject);	
		param = LifeParameter.Attach(gameObject);
	}

	private void Update()
	{
		if (param.life < threshold)
		{			
			for(int i = 0; i < flags.Length; ++i)
			{
				mediator.SetBool(flags[i], true);	
			}
			Destroy(this);
		}
	}
}
