/*
 * Lets an object grab a CatchEmitter it is touching. Enter and stay callbacks mark an emitter as
 * catchable on each physics step, and LateUpdate forgets it every frame. Catch and Release notify
 * the emitter at once but commit the change to catchedEmitter only in LateUpdate, so state stays
 * the same for the rest of that frame.
 */
using UnityEngine;

public class CatchListener : MonoBehaviour
{
    /// <summary>
    /// Holds the last emitter reported this step; when several overlap, whichever callback runs
    /// last wins.
    /// </summary>
    CatchEmitter catchableEmitter;
    CatchEmitter catchedEmitter;
    bool prepareCatch;
    bool prepareRelease;
    public Vector3 catchPoint = Vector3.zero;

    public static CatchListener Attach(GameObject obj)
    {
        CatchListener a = obj.GetComponent<CatchListener>();
        if (a == null) { return obj.AddComponent<CatchListener>(); } else { return a; }
    }

    public CatchState state
    {
        get
        {
            // Catched takes priority, so a held object reads Catched even while another emitter is
            // in reach.
            if (catchedEmitter != null) { return CatchState.Catched; }
            else if (catchableEmitter != null) { return CatchState.Catchable; }
            else { return CatchState.Free; }
        }
    }

    public GameObject catchedObject
    {
        get
        {
            if(catchedEmitter == null) { return null; }
            else { return catchedEmitter.gameObject; }
        }
    }

    public void Catch()
    {
        // prepareCatch stops a second call in the same frame from notifying the emitter twice;
        // Catch and Release cannot both be pending because each needs the state the other leaves
        // unchanged until LateUpdate.
        if (state == CatchState.Catchable && !prepareCatch)
        {
            prepareCatch = true;
            catchableEmitter.Catch(this);
        }
    }

    public void Release()
    {
        if (state == CatchState.Catched && !prepareRelease)
        {
            prepareRelease = true;
            catchedEmitter.Release();
        }
    }

    private void LateUpdate()
    {
        if (prepareCatch)
        {
            catchedEmitter = catchableEmitter;
            prepareCatch = false;
        }
        if (prepareRelease)
        {
            catchedEmitter = null;
            prepareRelease = false;
        }
        // Catchable must be renewed by the next enter or stay callback.
        catchableEmitter = null;
    }

    private void OnTriggerEnter(Collider collider)
    {
        // Physics messages reach disabled components too, hence the enabled check.
        if (enabled)
        {
            CatchEmitter emitter = collider.gameObject.GetComponent<CatchEmitter>();
            if (emitter != null && emitter.enabled)
            {
                catchableEmitter = emitter;
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (enabled)
        {
            CatchEmitter emitter = collision.gameObject.GetComponent<CatchEmitter>();
            if (emitter != null && emitter.enabled)
            {
                catchableEmitter = emitter;
            }
        }
    }

    private void OnTriggerStay(Collider collider)
    {
        if (enabled)
        {
            CatchEmitter emitter = collider.gameObject.GetComponent<CatchEmitter>();
            if (emitter != null && emitter.enabled)
            {
                catchableEmitter = emitter;
            }
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        if (enabled)
        {
            CatchEmitter emitter = collision.gameObject.GetComponent<CatchEmitter>();
            if (emitter != null && emitter.enabled)
            {
                catchableEmitter = emitter;
            }
        }
    }

    public enum CatchState : int
    {
        Free = 0, Catchable = 1, Catched = 2
    }
}
