/*
 * Removed outright in trial play. Otherwise it copies an AllyListener's direction (radius 2) into
 * a DirectionParameter each frame and, once the listener is Positive, raises a warp and destroys
 * itself forever.
 */
using UnityEngine;

/// <summary>表示器ロジック</summary>
public class IndicatorLogic : MonoBehaviour
{
    Unifier unifier = null;
    AllyListener listener = null;
    DirectionParameter param = null;

    /// <summary>Awake</summary>
    void Awake()
    {
        ShadowCaster.Attach(gameObject);
        unifier = Unifier.Attach(gameObject);

        if (StrageSingleton.TrialPlay)
        {
            // Destroy takes effect at the end of the frame, so the rest of Awake still runs.
            Destroy(gameObject);
        }

        listener = AllyListener.Attach(gameObject);
        listener.radius = 2.0f;
        param = DirectionParameter.Attach(gameObject);
    }

    /// <summary>Update</summary>
    void Update()
    {
        param.direction = listener.Direction;

        if (listener.Positive)
        {
            WarpLogic.Raise(transform.position);
            unifier.DestroyForever();
        }
    }
}
