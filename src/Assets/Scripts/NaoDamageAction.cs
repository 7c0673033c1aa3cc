/*
 * Applies a hit to the boss. Condition requests this action whenever the attack listener reports
 * positive damage. OnActivate subtracts that damage from life, plays a sound and shakes the
 * camera. FixedUpdate then gives one knockback push, and Update disables the component after about
 * a second.
 */
using UnityEngine;
using System;

public class NaoDamageAction : MonoBehaviour
{
    private LifeParameter lifeParameter;
    private ViewParameter viewParameter;
    private AttackListener attackListener;

    private float timer;
    private Vector3 attackDirection = Vector3.zero;

    private Decision Condition()
    {
        // Zero or negative damage leaves the action idle.
        if ( attackListener.damage > 0f )
            return Decision.Occupy;
        return Decision.Idle;
    }

    private void Awake()
    {
        lifeParameter = LifeParameter.Attach(gameObject);
        viewParameter = ViewParameter.Attach(gameObject);
        attackListener = AttackListener.Attach(gameObject);
    }

    private void OnActivate()
    {
        attackDirection = attackListener.direction;
        viewParameter.view = "Damage";
        lifeParameter.life -= attackListener.damage;
        SoundSingleton.PlayAsync( "General/res/Audio/SE/Damage", transform.position );
        CameraSingleton.Shake();
        timer = 0f;
    }

    private void Update()
    {
        if ( timer > 1 )
        {
            // A disabled MonoBehaviour gets no further Update or FixedUpdate calls.
            enabled = false;
        }
        timer += Time.deltaTime;
    }

    private void FixedUpdate()
    {
        // The direction is cleared after use, so the 700 push opposite the hit happens once. For
        // example, a hit along (0,0,2) gives a force of (0,0,-700).
        if ( attackDirection != Vector3.zero )
        {
            rigidbody.AddForce( Vector3.Normalize(attackDirection) * -700f );
            attackDirection = Vector3.zero;
        }
    }

    private void OnDeactivate()
    {
        viewParameter.view = null;
    }
}
