/*
 * Handles enemy death: Condition asks to occupy when the fall listener is positive or life is zero
 * or below. Activation disables the damage emitter and shows the Die view, and half a second later
 * Update plays the sound, raises the events and destroys the object.
 */
using UnityEngine;

public class EnemyDieAction : MonoBehaviour {
	
	private LifeParameter lifeParameter;
	private ViewParameter viewParameter;
	private FallListener fallListener;
	private DamageEmitter damageEmitter;
	
	private float timer;
	
	private Decision Condition()
	{
		return fallListener.Positive || lifeParameter.life <= 0 ? Decision.Occupy : Decision.Idle;
	}
	
	private void Awake()
	{
		lifeParameter = LifeParameter.Attach(gameObject);
		viewParameter = ViewParameter.Attach(gameObject);
		fallListener = FallListener.Attach(gameObject);
		damageEmitter = DamageEmitter.Attach(gameObject);
	}
	
	private void OnActivate()
	{
		timer = 0.0f;
		damageEmitter.enabled = false;
		viewParameter.view = "Die";
	}
	
	private void Update()
	{
		if (timer > 0.5f)
		{
			SoundSingleton.PlayAsync("General/Charactors/Enemies/res/SE/EnemyDie", transform.position);
			EnemyDieLogic.Raise(transform.position);
			// The recoverer gets half of maxLife, so a Red Wilda with maxLife 3 yields 1.5.
			RecovererLogic.Raise(transform.position, lifeParameter.maxLife * 0.5f);
			Destroy(gameObject);
		}
		timer += Time.deltaTime;
	}
	
	private void OnDeactivate()
	{
		viewParameter.view = null;
	}
}
