/*
 * Each frame, removes fog while any listed key is true and restores hard fog otherwise.
 */
using UnityEngine;

public class FogChangeAction : MonoBehaviour 
{
	private float FogStart;
	private float FogEnd;
	private Mediator mediator;
	public string[] keys;
	
	private void Awake()
	{
		mediator = Mediator.Attach(gameObject);	
	}

	private void Start()
	{
		FogStart = RenderSettings.fogStartDistance;
		FogEnd = RenderSettings.fogEndDistance;		
	}

	private void Update()
	{
		bool change = false;
		for(int i = 0; i < keys.Length; ++i)
		{
			// A single true key is enough; an empty key list keeps the fog hard.
			change |= mediator.GetBool(keys[i], false);	
		}
		
		if (change)
		{
			GraphicsSingleton.fogDensity = FogDensity.None;	
		}
		else
		{
			GraphicsSingleton.fogDensity = FogDensity.Hard;	
		}
	}
}
