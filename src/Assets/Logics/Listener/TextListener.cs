/*
 * Picks up the text lines and texture of the first enabled TextEmitter near an object. Start
 * spawns a child with a trigger sphere, a kinematic Rigidbody and an implementor TextListener,
 * whose contact callbacks fill or clear this parent's current, text and texture.
 */
using UnityEngine;

public class TextListener : MonoBehaviour
{
    GameObject obj;
    TextListener parent;
    TextEmitter current;
    bool isImplementor = false;
    /// <summary>
    /// Holds the emitter's own array reference; it is null when no emitter is latched.
    /// </summary>
    public string[] text;
    public Texture2D texture;
    public Vector3 center = Vector3.zero;
    public float radius = 0.5f;

    public static TextListener Attach(GameObject obj)
    {
        TextListener d = obj.GetComponent<TextListener>();
        if (d == null) { return obj.AddComponent<TextListener>(); } else { return d; }
    }

    private void Start()
    {
        if (!isImplementor)
        {
            obj = new GameObject("TextlistenerImplementor");
            obj.transform.parent = transform;
            obj.transform.position = transform.position;
            SphereCollider col = obj.AddComponent<SphereCollider>();
            col.isTrigger = true;
            col.center = center;
            col.radius = radius;
            Rigidbody rid = obj.AddComponent<Rigidbody>();
            rid.isKinematic = true;
            // Its OnEnable runs here before isImplementor is set and clears only the child's own
            // unused fields; Start comes later, when the flag stops it from spawning a child.
            TextListener implementor = obj.AddComponent<TextListener>();
            implementor.isImplementor = true;
            implementor.parent = this;
        }
    }

    private void OnEnable()
    {
        if (!isImplementor)
        {
            current = null;
            text = null;
            texture = null;
        }
    }

    private void OnDisable()
    {
        if (!isImplementor)
        {
            current = null;
            text = null;
            texture = null;
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        // parent.current == null latches the first emitter; later ones are ignored until it
        // leaves.
        if (isImplementor && parent.enabled && parent.current == null)
        {
            TextEmitter te = collider.gameObject.GetComponent<TextEmitter>();
            if (te != null && te.enabled)
            {
                parent.current = te;
                parent.text = te.text;
                parent.texture = te.texture;
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (isImplementor && parent.enabled && parent.current == null)
        {
            TextEmitter te = collision.gameObject.GetComponent<TextEmitter>();
            if (te != null && te.enabled)
            {
                parent.current = te;
                parent.text = te.text;
                parent.texture = te.texture;
            }
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (isImplementor && parent.enabled)
        {
            TextEmitter te = collider.gameObject.GetComponent<TextEmitter>();
            // Only the latched emitter leaving clears the fields.
            if (te == parent.current)
            {
                parent.current = null;
                parent.text = null;
                parent.texture = null;
            }
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if (isImplementor && parent.enabled)
        {
            TextEmitter te = collision.gameObject.GetComponent<TextEmitter>();
            if (te == parent.current)
            {
                parent.current = null;
                parent.text = null;
                parent.texture = null;
            }
        }
    }

    private void LateUpdate()
    {
        // The object cast skips Unity's overloaded null check, so a destroyed emitter still enters
        // the block, where the overloaded == null below detects it and the fields are cleared.
        if (isImplementor && (object)parent.current != null)
        {
            // Also clears the fields when the emitter is deactivated or disabled while still
            // overlapping.
            if (parent.current == null || !parent.current.gameObject.active || !parent.current.enabled)
            {
                parent.current = null;
                parent.text = null;
                parent.texture = null;
            }
        }
    }
}
