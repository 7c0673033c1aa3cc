/*
 * Performs a summoning move. While active the body is pinned, rises toward a fixed point over
 * three seconds and grows its barrier child, then after four seconds spawns two shadow copies
 * pushed left and right and disables itself. The barrier's damage emitter is off during the move;
 * OnDeactivate restores it along with the barrier's scale and the position constraints. Any
 * shadows still referenced are destroyed with the boss.
 */
using UnityEngine;

public class RyukaGenerateAction : MonoBehaviour
{
    Decision Condition = Decision.RequestOccupy;

    private Object shadowPrefab;
    private GameObject rightShadow;
    private GameObject leftShadow;

    private Vector3 originalSize;
    private DamageEmitter emitter;

    private PlayerListener listener;
    private ViewParameter viewParameter;

    private float timer;

    private Vector3 target;
    private Vector3 origin;

    private GameObject child;

    private void Awake()
    {
        // Computed once from the spawn position, so every activation rises toward this same point
        // rather than three units above wherever the boss is then.
        target = transform.position + 3 * Vector3.up;
        listener = PlayerListener.Attach(gameObject);
        viewParameter = ViewParameter.Attach(gameObject);
        child = transform.FindChild("RyukaBarrierView").gameObject;
        emitter = DamageEmitter.Attach(child);
        shadowPrefab = Resources.Load("General/Charactors/Bosses/RyukaShadow/RyukaShadow");
    }

    private void OnActivate()
    {
        origin = transform.position;
        // FreezePosition stops physics from moving the body, so only the position writes in Update
        // move it.
        rigidbody.constraints = rigidbody.constraints | RigidbodyConstraints.FreezePosition;
        child.SetActiveRecursively(true);
        emitter.enabled = false;
        viewParameter.view = "Generate";
        // Captured before scaling so OnDeactivate can reset it; the scale grows linearly, e.g. at
        // timer 3 it is four times the original.
        originalSize = child.transform.localScale;

        timer = 0;
    }

    private void Update()
    {
        if(timer < 4)
        {
            // Clamp01(timer/3) reaches 1 at three seconds, so the boss hovers at target for the
            // last second while the barrier keeps growing.
            transform.position = Vector3.Lerp(origin, target, Mathf.Clamp01((timer) / 3));
            child.transform.localScale = originalSize * (timer + 1);
        }
        else
        {
                // Each shadow appears 1.5 units to the side and gets an instant outward speed of
                // 1.
                rightShadow = (GameObject)Instantiate(shadowPrefab);
                rightShadow.transform.position = transform.position + Vector3.right * 1.5f;
                rightShadow.rigidbody.AddForce(Vector3.right, ForceMode.VelocityChange);

                leftShadow = (GameObject)Instantiate(shadowPrefab);
                leftShadow.transform.position = transform.position + Vector3.left * 1.5f;
                leftShadow.rigidbody.AddForce(Vector3.left, ForceMode.VelocityChange);

                enabled = false;
        }

        timer += Time.deltaTime;
    }

    private void OnDeactivate()
    {
        rigidbody.constraints = rigidbody.constraints & ~RigidbodyConstraints.FreezePosition;
        child.SetActiveRecursively(false);
        viewParameter.view = null;
        child.transform.localScale = originalSize;
        emitter.enabled = true;
    }

    private void OnDestroy()
    {
        if(rightShadow != null)
        {
            Destroy(rightShadow);
        }
        if(leftShadow != null)
        {
            Destroy(leftShadow);
        }
    }
}
