/*
 * Averages the force of every enabled WaterEmitter overlapping an object and flags whether any is
 * present. Start builds a child with a trigger sphere, sized from the object's own collider when
 * radius is left NaN, plus a kinematic Rigidbody and an implementor WaterListener. The implementor
 * adds and removes emitters in the parent's list on contact, and it reruns Recalculate on each
 * change and every LateUpdate to keep force and positive current.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaterListener : MonoBehaviour
{
    GameObject obj;
    WaterListener parent;
    /// <summary>
    /// Holds one entry per enter event, so an emitter reported twice counts twice in the average
    /// until it exits twice.
    /// </summary>
    List<WaterEmitter> current;
    bool isImplementor = false;
    public bool positive;
    public Vector3 force = Vector3.zero;
    public Vector3 center = Vector3.zero;
    public float radius = float.NaN;

    public static WaterListener Attach(GameObject obj)
    {
        WaterListener a = obj.GetComponent<WaterListener>();
        if (a == null) { return obj.AddComponent<WaterListener>(); } else { return a; }
    }

    /// <summary>
    /// Works through parent, which is set only on the implementor.
    /// </summary>
    public void Recalculate()
    {
        Vector3 allForce = Vector3.zero;
        int count = 0;
        // Unity's overloaded == treats destroyed emitters as null, so they are dropped here.
        parent.current.RemoveAll(e => e == null);
        foreach (WaterEmitter e in parent.current)
        {
            if (e.enabled && e.gameObject.active)
            {
                count++;
                allForce += e.force;
            }
        }
        parent.positive = count > 0;
        if (count == 0)
        {
            parent.force = Vector3.zero;
        }
        else
        {
            // Takes the mean over counted emitters, so (2,0,0) and (0,0,4) give (1,0,2); inactive
            // or disabled entries stay in the list but are skipped.
            parent.force = allForce / count;
        }
    }

    private void Start()
    {
        if (!isImplementor)
        {
            current = new List<WaterEmitter>();
            obj = new GameObject("WaterlistenerImplementor");
            obj.transform.parent = transform;
            obj.transform.position = transform.position;
            SphereCollider col = obj.AddComponent<SphereCollider>();
            col.isTrigger = true;
            col.center = center;
            // A NaN radius means auto-size: the sphere centres on the collider's bounds and takes
            // the largest extent, so extents (1,2,0.5) give radius 2; without a collider it falls
            // back to 0.5.
            if (float.IsNaN(radius))
            {
                if (GetComponent<Collider>() != null)
                {
                    col.center = GetComponent<Collider>().bounds.center - transform.position;
                    col.radius = Mathf.Max(
                            GetComponent<Collider>().bounds.extents.x,
                            GetComponent<Collider>().bounds.extents.y,
                            GetComponent<Collider>().bounds.extents.z
                        );
                }
                else
                {
                    col.radius = 0.5f;
                }
            }
            else
            {
                col.radius = radius;
            }
            Rigidbody rid = obj.AddComponent<Rigidbody>();
            rid.isKinematic = true;
            WaterListener implementor = obj.AddComponent<WaterListener>();
            implementor.isImplementor = true;
            implementor.parent = this;
        }
    }

    private void OnEnable()
    {
        if (!isImplementor)
        {
            force = Vector3.zero;
        }
    }

    /// <summary>
    /// Disabling empties the list so stale emitters are not counted after re-enabling; enabling
    /// only zeroes force.
    /// </summary>
    private void OnDisable()
    {
        if (!isImplementor)
        {
            current.Clear();
            force = Vector3.zero;
            positive = false;
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (isImplementor && parent.enabled)
        {
            WaterEmitter water = collider.gameObject.GetComponent<WaterEmitter>();
            if (water != null && water.enabled)
            {
                parent.current.Add(water);
                Recalculate();
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (isImplementor && parent.enabled)
        {
            WaterEmitter water = collision.gameObject.GetComponent<WaterEmitter>();
            if (water != null && water.enabled)
            {
                parent.current.Add(water);
                Recalculate();
            }
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (isImplementor && parent.enabled)
        {
            WaterEmitter water = collider.gameObject.GetComponent<WaterEmitter>();
            if (parent.current.Contains(water))
            {
                parent.current.Remove(water);
                Recalculate();
            }
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if (isImplementor && parent.enabled)
        {
            WaterEmitter water = collision.gameObject.GetComponent<WaterEmitter>();
            if (parent.current.Contains(water))
            {
                parent.current.Remove(water);
                Recalculate();
            }
        }
    }

    private void LateUpdate()
    {
        // Reruns every frame so emitters that are switched off, destroyed or changing force while
        // overlapping are reflected.
        if (isImplementor && parent.enabled)
        {
            Recalculate();
        }
    }
}
