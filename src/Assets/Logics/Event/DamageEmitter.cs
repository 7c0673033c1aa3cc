/*
 * Holds only the damage amount, default 1, that DamageListener copies when touching this object.
 */
using UnityEngine;

public class DamageEmitter : MonoBehaviour
{
    public float damage = 1.0f;

    public static DamageEmitter Attach(GameObject obj)
    {
        DamageEmitter p = obj.GetComponent<DamageEmitter>();
        if (p == null) { return obj.AddComponent<DamageEmitter>(); } else { return p; }
    }
}
