/*
 * Damage reaction that takes over while the damage listener reports damage above zero. Activation
 * drops anything held, shows the Damage view, subtracts the damage from the shared play Life,
 * plays a sound, shakes the camera and marks the ally Damaged. The stored hit direction gives one
 * knockback in the next physics step. After 1 s the action ends and the ally returns to Free.
 */
using UnityEngine;
using System;

public class IoDamageAction : MonoBehaviour {

	private Vector3 damageDirection = Vector3.zero;

	private DamageListener damageListener;

	private AllyEmitter allyEmitter;

	private CatchListener catchListener;

	private ViewParameter viewParameter;

	private float timer;

	private Decision Condition()
	{
		if (damageListener.damage > 0)
		{
			return Decision.Occupy;
		}
		return Decision.Idle;
	}

	private void Awake()
	{
		damageListener = DamageListener.Attach(gameObject);
		allyEmitter = AllyEmitter.Attach(gameObject);
		catchListener = CatchListener.Attach(gameObject);
		viewParameter = ViewParameter.Attach(gameObject);
	}

	private void OnActivate()
	{
		catchListener.Release();
		viewParameter.view = "Damage";
		damageDirection = damageListener.direction;
        float pre = StrageSingleton.CurrentMainPlay.Life;
        StrageSingleton.CurrentMainPlay.Life -= damageListener.damage;
        // The pinch sound plays only when Life crosses to 1 or below. From 1.5 with damage 1, Life
        // becomes 0.5 and the pinch sound plays; from 3, Life becomes 2 and the plain damage sound
        // plays.
        if (pre > 1 && StrageSingleton.CurrentMainPlay.Life <= 1)
        {
            SoundSingleton.Play("General/Charactors/Players/Io/res/IoPinch");
        }
        else
        {
            SoundSingleton.Play("General/res/Audio/SE/Damage", transform.position);
        }
        CameraSingleton.Shake();
        allyEmitter.state = AllyState.Damaged;
        timer = 0;
	}

	private void Update()
	{
		if (timer > 1.0f)
		{
			enabled = false;
		}
		timer += Time.deltaTime;
	}
	
	private void OnDeactivate()
	{
		viewParameter.view = null;
		allyEmitter.state = AllyState.Free;
	}

	private void FixedUpdate()
	{
		if (damageDirection != Vector3.zero)
		{
			// The push is opposite the listener's direction, with a strength of 200. Zeroing
			// damageDirection afterwards makes it a single push.
			rigidbody.AddForce(Vector3.Normalize(damageDirection) * -200);
			damageDirection = Vector3.zero;
		}
	}
}
