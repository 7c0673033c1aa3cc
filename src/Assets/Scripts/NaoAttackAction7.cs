/*
 * Runs a boss attack that fires a ring of five stars outward from the boss on activation and every
 * three seconds after. Once timer2, which starts at -2.4, passes zero, each physics step moves the
 * boss along a looping path at height 1. From then on its view switches to Attack4 for the first
 * second after each ring.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NaoAttackAction7 : MonoBehaviour
{
    private const int BULLET_COUNT = 5;
    private AllyListener    allyListener;
    private ViewParameter   viewParameter;
    private Vector3         origin;
    private float           timer;
    private List<GameObject> objs;
    private float timer2 = -2.4f;
    private Decision Condition = Decision.RequestOnce;

    private void Awake()
    {
        allyListener = AllyListener.Attach(gameObject);
        allyListener.radius = 100f;
        viewParameter = ViewParameter.Attach(gameObject);
        origin = transform.position;
    }

    private void OnActivate()
    {
        System.GC.Collect();
        WarpLogic.Raise(transform.position);
        transform.position = origin;
        rigidbody.velocity = Vector3.zero;
        allyListener.AllyObject.transform.position = new Vector3(0f, 1f, -8f);
        viewParameter.view = "Attack3";
        Generate();
    }

    private void Update()
    {
        // Once timer2 is positive, this check gives Attack4 for one second after each reset of
        // timer and Attack3 for the rest of the cycle.
        if ( timer > 1f )
        {
            viewParameter.view = "Attack3";
        }
        else if ( timer2 > 0 )
        {
            viewParameter.view = "Attack4";
        }
        if ( timer > 3f )
        {
            Generate();
            timer = 0f;
        }
        timer += Time.deltaTime;
        timer2 += Time.deltaTime;
    }

    private void FixedUpdate()
    {
        if ( timer2 > 0 )
        {
            // The radius factor sin(3t) swings the distance between -8 and 8, which traces petals.
            // Example: timer2 = 1.5 gives t = 0.5 and eff ≈ 0.997, so the position is about (3.83,
            // 1, 7.00).
            float t = timer2 / 3f;
            float eff = Mathf.Sin( 3f * t );
            rigidbody.MovePosition( new Vector3(Mathf.Sin(t)*eff*8f, 1f, Mathf.Cos(t)*eff*8f) );
        }
    }

    private void Generate()
    {
        for ( int i=0; i<BULLET_COUNT; i++ )
        {
            // Angles step by 2*PI/5, which is 72 degrees. Each star starts 1 unit out and moves
            // outward at speed 3.
            float rad = Mathf.PI*i*2f/BULLET_COUNT;
            GameObject star = Instantiate( Resources.Load("General/Charactors/Bosses/Nao/DarkStar") ) as GameObject;
            star.transform.position = transform.position + new Vector3( Mathf.Cos(rad), 0f, Mathf.Sin(rad) );
            star.rigidbody.velocity = new Vector3( Mathf.Cos(rad), 0f, Mathf.Sin(rad) ) * 3f;
            // Parenting makes the stars follow the boss as it moves.
            star.transform.parent = transform;
        }
    }

    private void OnDeactivate()
    {
        viewParameter.view = null;
    }
}
