/*
 * Records which CatchListener has caught this object and exposes the catch point and the catcher
 * through it. A release tells the listener at once, but the link is cleared only at LateUpdate.
 */
using UnityEngine;

public class CatchEmitter : MonoBehaviour
{
    bool prepareRelease;
    CatchListener catchListener;

    public Vector3 catchPoint
    {
        get
        {
            if (catchListener == null) { return Vector3.zero; }
            else
            {
                // The listener's catchPoint is an offset added to the catcher's world position.
                return catchListener.catchPoint + catcherObject.transform.position;
            }
        }
    }

    public GameObject catcherObject
    {
        get
        {
            if (catchListener == null) { return null; }
            else { return catchListener.gameObject; }
        }
    }

    public bool catched { get { return catchListener != null; } }

    public void Catch(CatchListener listener)
    {
        catchListener = listener;
    }

    public void Release()
    {
        // prepareRelease stops a second call to the listener within the frame, and catched stays
        // true until LateUpdate clears the listener.
        if (catched && !prepareRelease)
        {
            prepareRelease = true;
            catchListener.Release();
        }
    }

    private void LateUpdate()
    {
        if (prepareRelease)
        {
            prepareRelease = false;
            catchListener = null;
        }
    }
}
