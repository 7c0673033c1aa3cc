/*
 * Reports a fall when this object's height is below the Mediator value fallLimit, default -50; for
 * example, y = -60 gives true.
 */
using UnityEngine;

public class FallListener : MonoBehaviour
{
    Mediator mediator;

    public static FallListener Attach(GameObject obj)
    {
        FallListener p = obj.GetComponent<FallListener>();
        if (p == null) { return obj.AddComponent<FallListener>(); } else { return p; }
    }

    private void Awake()
    {
        mediator = Mediator.Attach(gameObject);
    }

    public bool Positive
    {
        get
        {
            return transform.position.y < mediator.GetFloat("fallLimit", -50.0f);
        }
    }
}
