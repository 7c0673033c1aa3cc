/*
 * Runs a boss attack that spawns six orbiting bullets around the boss on activation. In repeating
 * six-second cycles it fires six shots along allyListener.Direction, between 3.4 and 5.4 seconds
 * into each cycle. During the first three seconds of a cycle the camera shakes and the ally gets a
 * stronger upward force, and after that the shake ends and a weaker lift applies. Deactivation
 * cancels pending shots, ends the shake and destroys the orbiting bullets.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NaoAttackAction6 : MonoBehaviour
{
    private AllyListener    allyListener;
    private ViewParameter   viewParameter;
    private float           timer;
    private Vector3         origin;
    private List<GameObject> bullets;
    private Decision Condition = Decision.RequestOnce;

    private void Awake()
    {
        allyListener = AllyListener.Attach(gameObject);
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
        timer = 0f;
        viewParameter.view = "Attack4";
        bullets = new List<GameObject>();
        for ( int i=0; i<6; i++ )
        {
            var bullet = Instantiate( Resources.Load("General/Charactors/Bosses/Nao/BossBullet3") ) as GameObject;
            bullet.GetComponent<BossBullet3Logic>().center = transform.position;
            // Seeds step by PI/3, so the six bullets sit 60 degrees apart, at 0, PI/3 and so on up
            // to 5PI/3.
            bullet.GetComponent<BossBullet3Logic>().seed = Mathf.PI*i/3f;
            bullets.Add( bullet );
        }
        Invoke( "GenerateBullet2", 3.4f );
        Invoke( "GenerateBullet2", 3.8f );
        Invoke( "GenerateBullet2", 4.2f );
        Invoke( "GenerateBullet2", 4.6f );
        Invoke( "GenerateBullet2", 5.0f );
        Invoke( "GenerateBullet2", 5.4f );
        CameraSingleton.BeginShake();
    }

    private void Update()
    {
        // OnActivate zeroed timer, so each later cycle starts six seconds after the previous one
        // and reschedules the same six shots, 0.4 s apart.
        if ( timer > 6f )
        {
            Invoke( "GenerateBullet2", 3.4f );
            Invoke( "GenerateBullet2", 3.8f );
            Invoke( "GenerateBullet2", 4.2f );
            Invoke( "GenerateBullet2", 4.6f );
            Invoke( "GenerateBullet2", 5.0f );
            Invoke( "GenerateBullet2", 5.4f );
            CameraSingleton.BeginShake();
            timer = 0f;
        }
        timer += Time.deltaTime;
    }

    private void FixedUpdate()
    {
        // timer counts from the start of the current cycle, so the strong lift covers its first
        // three seconds, and EndShake is called on every physics step after that.
        if ( timer < 3f )
        {
            allyListener.AllyObject.rigidbody.AddForce( Vector3.up * 11.05f );
        }
        else
        {
            CameraSingleton.EndShake();
            allyListener.AllyObject.rigidbody.AddForce( Vector3.up * 3f );
        }
    }

    private void OnDeactivate()
    {
        CancelInvoke();
        // Ends any shake left running by a cycle that had not yet passed its third second.
        CameraSingleton.EndShake();
        viewParameter.view = null;
        foreach ( var bullet in bullets )
            Destroy( bullet );
    }

    private void OnDestroy()
    {
        CameraSingleton.EndShake();
    }

    private void GenerateBullet2()
    {
        var bullet = Instantiate( Resources.Load("General/Charactors/Bosses/Nao/BossBullet2") ) as GameObject;
        bullet.transform.position = transform.position;
        // ClampMagnitude caps the direction's length at 1, and shorter vectors pass through
        // unchanged.
        bullet.GetComponent<BossBullet2Logic>().direction = Vector3.ClampMagnitude( allyListener.Direction, 1f );
    }
}
