/*
 * Removes an enemy that touches water: Condition asks to occupy while the water listener is
 * positive, and activation plays the death sound, raises the death event and destroys the object
 * in the same call, without the delay that ordinary death uses.
 */
using UnityEngine;


public class EnemyDrownAction : MonoBehaviour
{
	private ViewParameter viewParameter;
	private WaterListener waterListener;

	private float timer;
	
	private Decision Condition()
	{
		return waterListener.positive ? Decision.Occupy : Decision.Idle;
	}
	
	private void Awake()
	{
		viewParameter = ViewParameter.Attach(gameObject);
		waterListener = WaterListener.Attach(gameObject);
	}
	
	private void OnActivate()
	{
		timer = 0.0f;
		SoundSingleton.PlayAsync("General/Charactors/Enemies/res/SE/EnemyDie", transform.position);
		EnemyDieLogic.Raise(transform.position);
		Destroy(gameObject);
	}
}
