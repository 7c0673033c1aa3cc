/*
 * Walking action. While active it sets the view to "Walk" and pushes the rigidbody along velocity
 * times maxForce until the velocity projected onto velocity exceeds maxSpeed. On deactivation it
 * clears the view.
 */
using UnityEngine;

public class NaoWalkAction : MonoBehaviour
{
    private Decision Condition = Decision.RequestOnce;

    private ViewParameter viewParameter;

    private float timer;

    public float maxSpeed = 4.0f;
    public float maxForce = 30.0f;

    public Vector3 velocity = Vector3.zero;

    private void Awake()
    {
        viewParameter = ViewParameter.Attach(gameObject);
    }

    private void OnActivate()
    {
        viewParameter.view = "Walk";
    }

    private void FixedUpdate()
    {
        // The dot product grows with velocity's length, so maxSpeed matches real speed only when
        // velocity has unit length.
        if (enabled && Vector3.Dot(rigidbody.velocity, velocity) <= maxSpeed)
        {
            rigidbody.AddForce(velocity * maxForce);
        }
    }

    private void OnDeactivate()
    {
        viewParameter.view = null;
    }
}
