/*
 * Fires waves of eight boss bullets. OnActivate warps the boss to its Awake position and moves the
 * ally to a fixed spot. Each time timer passes 2 seconds, Update schedules Generate eight times,
 * 0.1 seconds apart. OnDeactivate cancels pending calls and destroys the bullets still held in the
 * array.
 */
using UnityEngine;
using System;

public class NaoAttackAction3 : MonoBehaviour
{
    private const int BULLET_COUNT = 8;
    private GameObject[]    bullets;
    private AllyListener    allyListener;
    private ViewParameter   viewParameter;
    private float           timer;
    private int             index;
    private Vector3         origin;
    private Decision Condition = Decision.RequestOnce;

    private void Awake()
    {
        allyListener = AllyListener.Attach(gameObject);
        viewParameter = ViewParameter.Attach(gameObject);
        bullets = new GameObject[BULLET_COUNT];
        origin = transform.position;
    }

    private void OnActivate()
    {
        System.GC.Collect();
        viewParameter.view = "Attack3";
        WarpLogic.Raise(transform.position);
        transform.position = origin;
        rigidbody.velocity = Vector3.zero;
        allyListener.AllyObject.transform.position = new Vector3(0f, 1f, -8f);
    }

    private void Update()
    {
        // The eight calls span 0.8 seconds, inside the 2-second gap, so index resets only after a
        // wave ends and stays within 0 to 7.
        if ( timer > 2f )
        {
            index = 0;
            Invoke( "Generate", 0.1f );
            Invoke( "Generate", 0.2f );
            Invoke( "Generate", 0.3f );
            Invoke( "Generate", 0.4f );
            Invoke( "Generate", 0.5f );
            Invoke( "Generate", 0.6f );
            Invoke( "Generate", 0.7f );
            Invoke( "Generate", 0.8f );
            timer = 0f;
        }
        timer += Time.deltaTime;
    }

    private void FixedUpdate()
    {
    }

    private void OnDeactivate()
    {
        viewParameter.view = null;
        // Stops pending Generate calls so no bullet spawns after deactivation.
        CancelInvoke();
        for ( int i=0; i<BULLET_COUNT; i++ )
        {
            if ( bullets[i] != null )
                Destroy( bullets[i] );
        }
    }

    private void Generate()
    {
        bullets[index] = Instantiate( Resources.Load("General/Charactors/Bosses/Nao/BossBullet") ) as GameObject;
        // Bullets line up along x from -6 (index 0) to 4.5 (index 7) in steps of 1.5.
        bullets[index].transform.position = new Vector3(index*1.5f-6f, 1f, 1f);
        var rand = UnityEngine.Random.Range( -30f, 30f );
        var dir = allyListener.AllyObject.transform.position - bullets[index].transform.position;
        // Aims at the ally, turned up to 30 degrees either way about the vertical, then clamps the
        // result to length at most 1.
        var normal = Quaternion.AngleAxis( rand, Vector3.up ) * dir;
        normal = Vector3.ClampMagnitude( normal, 1f );
        bullets[index].GetComponent<BossBulletLogic>().direction = normal;
        ++index;
    }
}
