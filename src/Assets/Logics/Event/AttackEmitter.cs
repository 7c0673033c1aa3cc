/*
 * Holds only a damage amount, default 1; Attach reuses an existing component.
 */
using UnityEngine;

public class AttackEmitter : MonoBehaviour
{
    public float damage = 1.0f;

    public static AttackEmitter Attach(GameObject obj)
    {
        AttackEmitter p = obj.GetComponent<AttackEmitter>();
        if (p == null) { return obj.AddComponent<AttackEmitter>(); } else { return p; }
    }
}
