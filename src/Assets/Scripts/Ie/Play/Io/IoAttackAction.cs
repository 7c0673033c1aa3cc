/*
 * Attack action for Io. Activating it marks the ally as acting, turns off damage intake, shows the
 * IoBarrierView child with its attack emitter on, plays a sound and sets the Attack view. While it
 * is enabled it drains life and, in water, pushes Io upward. Deactivating it restores the ally
 * state, damage intake, the hidden barrier and the view.
 */
using UnityEngine;
using System;

public class IoAttackAction : MonoBehaviour {

	private Decision Condition = Decision.RequestOnce;

	private AllyEmitter allyEmitter;

	private WaterListener waterListener;

	private DamageListener damageListener;

	private AttackEmitter attackEmitter;

	private LifeParameter lifeParameter;

	private ViewParameter viewParameter;

	private float timer;

	private GameObject child;

	private void Awake()
	{
		allyEmitter = AllyEmitter.Attach(gameObject);
		waterListener = WaterListener.Attach(gameObject);
		damageListener = DamageListener.Attach(gameObject);
		lifeParameter = LifeParameter.Attach(gameObject);
		viewParameter = ViewParameter.Attach(gameObject);
		// The barrier child must exist; it stays hidden until activation, and the attack emitter
		// lives on it, not on Io.
		child = transform.FindChild("IoBarrierView").gameObject;
		child.SetActiveRecursively(false);
		attackEmitter = AttackEmitter.Attach(child);
	}

	private void OnActivate()
	{
		allyEmitter.state = AllyState.Action;
		damageListener.enabled = false;
		child.SetActiveRecursively(true);
		attackEmitter.enabled = true;
		SoundSingleton.Play("General/Charactors/Players/Io/res/IoAction");
		viewParameter.view = "Attack";
		timer = 0;
	}

	private void Update()
	{
		// timer is still 0 on the first Update, so the emitter only hits during the opening frame
		// or so.
		if (timer > 0.001f)
		{
			attackEmitter.enabled = false;
		}
		// Life drains at 0.2 per second, so a 2-second attack costs 0.4.
		StrageSingleton.CurrentMainPlay.Life -= 0.2f * Time.deltaTime;
		timer += Time.deltaTime;
	}

	private void FixedUpdate()
	{
		if (waterListener.positive)
		{
			rigidbody.AddForce(waterListener.force);
            // Dot with up is just the vertical speed, so the lift stops once Io rises faster than
            // 18.
            if (Vector3.Dot(rigidbody.velocity, Vector3.up) <= 18)
			{
				rigidbody.AddForce(80 * Vector3.up);
			}
		}
	}
	
	private void OnDeactivate()
	{
		allyEmitter.state = AllyState.Free;
		damageListener.enabled = true;
		child.SetActiveRecursively(false);
		viewParameter.view = null;
	}

}
