/*
 * Tracks the first enabled AttackEmitter touching an object and exposes its damage and the offset
 * toward it. In Start the listener spawns a child with a trigger sphere, a kinematic Rigidbody and
 * a second AttackListener marked as implementor, whose physics callbacks write into this parent's
 * fields. Those fields reset to empty whenever the parent is enabled or disabled.
 */
using UnityEngine;

public class AttackListener : MonoBehaviour
{
    GameObject obj;
    /// <summary>
    /// Set only on the implementor; it points back at the listener that holds the data.
    /// </summary>
    AttackListener parent;
    AttackEmitter current;
    bool isImplementor = false;
    public float damage = 0.0f;
    public Vector3 direction = Vector3.zero;
    public Vector3 center = Vector3.zero;
    public float radius = 0.5f;

    public GameObject attacker
    {
        get
        {
            if(current == null) { return null; } else { return current.gameObject; }
        }
    }

    public static AttackListener Attach(GameObject obj)
    {
        AttackListener a = obj.GetComponent<AttackListener>();
        if (a == null) { return obj.AddComponent<AttackListener>(); } else { return a; }
    }

    private void Start()
    {
        if (!isImplementor)
        {
            obj = new GameObject("AttacklistenerImplementor");
            obj.transform.parent = transform;
            obj.transform.position = transform.position;
            SphereCollider col = obj.AddComponent<SphereCollider>();
            col.isTrigger = true;
            col.center = center;
            col.radius = radius;
            // The kinematic Rigidbody lets the sphere report contacts without being moved by
            // physics.
            Rigidbody rid = obj.AddComponent<Rigidbody>();
            rid.isKinematic = true;
            // AddComponent runs this component's OnEnable before the flag is set, but its Start
            // comes later, so the implementor never builds a child of its own.
            AttackListener implementor = obj.AddComponent<AttackListener>();
            implementor.isImplementor = true;
            implementor.parent = this;
        }
    }

    private void OnEnable()
    {
        if (!isImplementor)
        {
            current = null;
            damage = 0.0f;
            direction = Vector3.zero;
        }
    }

    private void OnDisable()
    {
        if (!isImplementor)
        {
            current = null;
            damage = 0.0f;
            direction = Vector3.zero;
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        // Physics messages reach disabled components too, so parent.enabled is checked; the
        // current == null test latches the first emitter and ignores others until it leaves.
        if (isImplementor && parent.enabled && parent.current == null)
        {
            AttackEmitter a = collider.gameObject.GetComponent<AttackEmitter>();
            if (a != null && a.enabled)
            {
                parent.current = a;
                parent.damage = a.damage;
                // World offset from the parent to the emitter, not normalised: an emitter at
                // (3,0,4) with the parent at the origin gives (3,0,4).
                parent.direction = a.gameObject.transform.position - parent.transform.position;
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (isImplementor && parent.enabled && parent.current == null)
        {
            AttackEmitter a = collision.gameObject.GetComponent<AttackEmitter>();
            if (a != null && a.enabled)
            {
                parent.current = a;
                parent.damage = a.damage;
                parent.direction = a.gameObject.transform.position - parent.transform.position;
            }
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (isImplementor && parent.enabled)
        {
            AttackEmitter a = collider.gameObject.GetComponent<AttackEmitter>();
            // Only the latched emitter clears the data; other emitters leaving are ignored.
            if (a == parent.current)
            {
                parent.current = null;
                parent.damage = 0.0f;
                parent.direction = Vector3.zero;
            }
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if (isImplementor && parent.enabled)
        {
            AttackEmitter a = collision.gameObject.GetComponent<AttackEmitter>();
            if (a == parent.current)
            {
                parent.current = null;
                parent.damage = 0.0f;
                parent.direction = Vector3.zero;
            }
        }
    }

    private void LateUpdate()
    {
        if (isImplementor && parent.current != null)
        {
            // Clears the data when the latched emitter is deactivated or disabled while still
            // overlapping.
            if (!parent.current.gameObject.active || !parent.current.enabled)
            {
                parent.current = null;
                parent.damage = 0.0f;
                parent.direction = Vector3.zero;
            }
        }
    }
}
