/*
 * Runs an orbiting-barrier boss attack. OnActivate warps the boss back to its Awake position,
 * stops it, moves the ally and spawns four hidden barriers. Update waits until timer climbs from
 * -2.4 past zero. After that, every frame it moves the boss along a sine-driven path around origin
 * and carries the barriers under a changing rotation. OnDeactivate destroys the barriers.
 */
using UnityEngine;
using System;

public class NaoAttackAction2 : MonoBehaviour
{
    private GameObject barrier1;
    private GameObject barrier2;
    private GameObject barrier3;
    private GameObject barrier4;
    private AllyListener    allyListener;
    private ViewParameter   viewParameter;
    private float           timer;
    private Vector3         origin;
    private Vector3         playerOrigin;
    private Decision Condition = Decision.RequestOnce;

    private void Awake()
    {
        allyListener = AllyListener.Attach(gameObject);
        viewParameter = ViewParameter.Attach(gameObject);
        // origin is read once, so each activation and the whole orbit are measured from the spawn
        // position.
        origin = transform.position;
    }

    private void OnActivate()
    {
        System.GC.Collect();
        WarpLogic.Raise(transform.position);
        transform.position = origin;
        rigidbody.velocity = Vector3.zero;
        allyListener.AllyObject.transform.position = new Vector3(0f, 1f, -8f);
        // Starting at -2.4 keeps Update still for about 2.4 seconds before the orbit and barriers
        // begin.
        timer = -2.4f;
        viewParameter.view = "Attack3";
        barrier1 = Instantiate( Resources.Load("General/Charactors/Bosses/Nao/BossBarrier") ) as GameObject;
        barrier1.transform.position = transform.position + Vector3.down * 2f;
        barrier1.SetActiveRecursively( false );
        barrier2 = Instantiate( Resources.Load("General/Charactors/Bosses/Nao/BossBarrier") ) as GameObject;
        // Each barrier sits 2 units from the boss. One is straight below, and the others are the
        // downward vector turned 120 degrees about three horizontal axes spaced 120 degrees apart:
        // (1,0,0), (-0.5,0,0.87) and (-0.5,0,-0.87).
        barrier2.transform.position = transform.position + Quaternion.AngleAxis(120f, Vector3.right) * Vector3.down * 2f;
        barrier2.SetActiveRecursively( false );
        barrier3 = Instantiate( Resources.Load("General/Charactors/Bosses/Nao/BossBarrier") ) as GameObject;
        barrier3.transform.position = transform.position + Quaternion.AngleAxis(120f, new Vector3(-1f*Mathf.Cos(Mathf.PI/3f),0f,Mathf.Sin(Mathf.PI/3f))) * Vector3.down * 2f;
        barrier3.SetActiveRecursively( false );
        barrier4 = Instantiate( Resources.Load("General/Charactors/Bosses/Nao/BossBarrier") ) as GameObject;
        barrier4.transform.position = transform.position + Quaternion.AngleAxis(120f, new Vector3(-1f*Mathf.Cos(Mathf.PI/3f),0f,-1f*Mathf.Sin(Mathf.PI/3f))) * Vector3.down * 2f;
        barrier4.SetActiveRecursively( false );
    }

    private void Update()
    {
        if ( timer > 0f )
        {
            viewParameter.view = "Attack4";
            // At timer 0 every term is zero (y = sin(-π/2)+1 = 0), so the path starts exactly at
            // origin. After that, x and z swing within ±8 and y within 0 to 2.
            transform.position = origin + new Vector3(Mathf.Sin(timer/8f)*8f, Mathf.Sin(timer/2f-Mathf.PI/2f)+1f, Mathf.Sin(timer/9f)*8f);
            // One rotation is shared by all four offsets, so the barriers keep their layout and
            // 2-unit distance while the set spins.
            var rot = Quaternion.Euler(new Vector3(Mathf.Sin(timer)*180f,Mathf.Sin(timer/2f)*180f,Mathf.Sin(timer/3f)*180f));
            barrier1.transform.position = transform.position + rot * Vector3.down * 2f;
            barrier2.transform.position = transform.position + rot * Quaternion.AngleAxis(120f, Vector3.right) * Vector3.down * 2f;
            barrier3.transform.position = transform.position + rot * Quaternion.AngleAxis(120f, new Vector3(-1f*Mathf.Cos(Mathf.PI/3f),0f,Mathf.Sin(Mathf.PI/3f))) * Vector3.down * 2f;
            barrier4.transform.position = transform.position + rot * Quaternion.AngleAxis(120f, new Vector3(-1f*Mathf.Cos(Mathf.PI/3f),0f,-1f*Mathf.Sin(Mathf.PI/3f))) * Vector3.down * 2f;
            barrier1.SetActiveRecursively( true );
            barrier2.SetActiveRecursively( true );
            barrier3.SetActiveRecursively( true );
            barrier4.SetActiveRecursively( true );
        }
        timer += Time.deltaTime;
    }

    private void FixedUpdate()
    {
    }

    private void OnDeactivate()
    {
        viewParameter.view = null;
        Destroy( barrier1 );
        Destroy( barrier2 );
        Destroy( barrier3 );
        Destroy( barrier4 );
    }
}
