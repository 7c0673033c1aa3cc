/*
 * Runs one boss attack phase. On activation the boss warps back to its starting point, the ally is
 * placed at (0, 1, -8), and eight boss copies spawn three seconds later. Each physics step pulls
 * the boss toward a point drifting along sine curves whose frequencies are rerolled on every
 * activation. A barrier child is visible only while allyListener.Direction is short. Deactivation
 * cancels a pending spawn and destroys any copies that were made.
 */
using UnityEngine;
using System;

public class NaoAttackAction5 : MonoBehaviour
{
    private const int COPY_COUNT = 8;
    private float frequencyX;
    private float frequencyY;
    private float frequencyZ;
    private AllyListener allyListener;
    private ViewParameter viewParameter;
    private float timer;
    /// <summary>
    /// CopyBoss fills these slots, and they stay null until it runs, which is why OnDeactivate
    /// checks each one before destroying it.
    /// </summary>
    private GameObject[] copies;
    private Vector3 origin;
    private GameObject child;
    private Decision Condition = Decision.RequestOnce;

    private void Awake()
    {
        allyListener = AllyListener.Attach(gameObject);
        viewParameter = ViewParameter.Attach(gameObject);
        copies = new GameObject[COPY_COUNT];
        origin = transform.position;
        child = transform.FindChild("NaoBarrierView").gameObject;
        child.SetActiveRecursively(false);
    }

    private void OnActivate()
    {
        System.GC.Collect();
        WarpLogic.Raise(transform.position);
        // origin is captured in Awake, so every activation restarts from the same spot.
        transform.position = origin;
        rigidbody.velocity = Vector3.zero;
        allyListener.AllyObject.transform.position = new Vector3(0f, 1f, -8f);
        viewParameter.view = "Attack4";
        frequencyX = UnityEngine.Random.Range( 0.4f, 0.5f );
        frequencyY = UnityEngine.Random.Range( 0.4f, 0.5f );
        frequencyZ = UnityEngine.Random.Range( 0.4f, 0.5f );
        Invoke( "CopyBoss", 3f );
    }

    private void Update()
    {
        // Hiding first and then re-showing leaves the barrier active on a frame only when
        // Direction is shorter than 0.6.
        child.SetActiveRecursively(false);
        if ( allyListener.Direction.magnitude < 0.6f )
        {
            child.SetActiveRecursively(true);
        }
        timer += Time.deltaTime;
    }

    private void FixedUpdate()
    {
        var dest = new Vector3(Mathf.Sin(timer*frequencyX)*8f, Mathf.Sin(timer*frequencyY)+2f, Mathf.Sin(timer*frequencyZ)*8f);
        // Adding velocity times dt to the position predicts where the next step will land.
        // Dividing the remaining gap by dt squared gives the acceleration that closes it in one
        // step, and that is scaled by 1.2. Example: a gap of 0.1 with dt 0.02 gives 1.2*0.1/0.0004
        // = 300.
        rigidbody.AddForce( 1.2f * (dest - transform.position - rigidbody.velocity * Time.deltaTime) / Time.deltaTime / Time.deltaTime, ForceMode.Acceleration );
    }

    private void OnDeactivate()
    {
        viewParameter.view = null;
        child.SetActiveRecursively(false);
        CancelInvoke();
        for ( int i=0; i<COPY_COUNT; i++ )
        {
            if ( copies[i] != null )
                Destroy( copies[i] );
        }
    }

    private void CopyBoss()
    {
        for ( int i=0; i<COPY_COUNT; i++ )
        {
            copies[i] = Instantiate( Resources.Load("General/Charactors/Bosses/Nao/BossCopy") ) as GameObject;
        }
    }
}
