/*
 * Captures damage from any enabled DamageEmitter touched by a trigger or a collision, on entry or
 * while staying in contact. The value is cleared again in LateUpdate, so readers see the damage
 * and the direction toward its source only in the frame it was set.
 */
using UnityEngine;

public class DamageListener : MonoBehaviour
{
    public float damage = 0.0f;
    public Vector3 direction = Vector3.zero;

    public static DamageListener Attach(GameObject obj)
    {
        DamageListener d = obj.GetComponent<DamageListener>();
        if (d == null) { return obj.AddComponent<DamageListener>(); } else { return d; }
    }

    private void OnTriggerEnter(Collider collider)
    {
        // Unity still sends physics callbacks to disabled components, so enabled is checked
        // explicitly.
        if (enabled)
        {
            DamageEmitter d = collider.gameObject.GetComponent<DamageEmitter>();
            if (d != null && d.enabled)
            {
                // With several emitters in contact, the last callback of the frame overwrites the
                // earlier ones.
                damage = d.damage;
                // Points from this object to the emitter; for example, this object at the origin
                // and an emitter at (1,0,2) give (1,0,2).
                direction = collider.gameObject.transform.position - transform.position;
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (enabled)
        {
            DamageEmitter d = collision.gameObject.GetComponent<DamageEmitter>();
            if (d != null && d.enabled)
            {
                damage = d.damage;
                direction = collision.gameObject.transform.position - transform.position;
            }
        }
    }

    private void OnTriggerStay(Collider collider)
    {
        if (enabled)
        {
            DamageEmitter d = collider.gameObject.GetComponent<DamageEmitter>();
            if (d != null && d.enabled)
            {
                damage = d.damage;
                direction = collider.gameObject.transform.position - transform.position;
            }
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        if (enabled)
        {
            DamageEmitter d = collision.gameObject.GetComponent<DamageEmitter>();
            if (d != null && d.enabled)
            {
                damage = d.damage;
                direction = collision.gameObject.transform.position - transform.position;
            }
        }
    }

    private void LateUpdate()
    {
        // Clearing here means a value read in Update comes from the physics callbacks since the
        // previous LateUpdate, and zero means no hit.
        damage = 0;
        direction = Vector3.zero;
    }
}
