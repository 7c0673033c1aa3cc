/*
 * Launches a ballistic jump toward target, treated as an offset from the boss whose y is the
 * height change, rising height above the start, and ends the action after the computed flight
 * time.
 */
using UnityEngine;

public class RyukaJumpAction : MonoBehaviour
{
    Decision Condition = Decision.RequestOccupy;

    private ViewParameter viewParameter;

    private float period;
    private float timer;

    public Vector3 target = Vector3.zero;
    public float height;

    private void Awake()
    {
        viewParameter = ViewParameter.Attach(gameObject);
    }

    private void OnActivate()
    {
        viewParameter.view = "Jump";

        float h = target.y;
        // Overwrites the public field, so a second activation without resetting target treats the
        // jump as level.
        target.y = 0;
        float d = target.magnitude;
        Vector3 v = Vector3.Normalize(target);

        // Flight time is the rise time sqrt(2*height/g) plus the fall time sqrt(2*(height-h)/g);
        // e.g. g 9.81, height 2, h 0 gives about 1.28 seconds.
        period = 1 / (Mathf.Sqrt(Physics.gravity.magnitude / 2) / (Mathf.Sqrt(height) + Mathf.Sqrt(Mathf.Max(height - h, 0))));

        v *= d / period;
        // This vertical speed peaks exactly at height under gravity, while the horizontal speed
        // covers d within period.
        v.y = Mathf.Sqrt(2 * Physics.gravity.magnitude * height);

        rigidbody.AddForce(v, ForceMode.VelocityChange);

        timer = 0;
    }

    private void Update()
    {
        if(timer > period)
        {
            enabled = false;
        }

        timer += Time.deltaTime;
    }

    private void OnDeactivate()
    {
        viewParameter.view = null;
    }
}
