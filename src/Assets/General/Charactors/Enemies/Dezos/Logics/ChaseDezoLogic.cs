/*
 * Pushes the object toward a detected ally within radius 10 with a capped force, announcing the
 * "Move" state once to sibling components on wake.
 */
using UnityEngine;


public class ChaseDezoLogic : MonoBehaviour
{

    AllyListener listener;

    float maxSpeed = 1.2f;
    float maxForce = 10;


    void Awake()
    {
        ShadowCaster.Attach(gameObject);

        listener = AllyListener.Attach(gameObject);
        listener.radius = 10;
        
        gameObject.BroadcastMessage("FollowState", "Move", SendMessageOptions.DontRequireReceiver);
    }
 
    void FixedUpdate()
    {
        if (listener.Positive)
        {
            Vector3 direction = Vector3.ClampMagnitude(listener.Direction, 1);

            // Only velocity projected on the chase direction is limited: force is added while that
            // projection is at most 1.2, and sideways motion is left alone.
            if (Vector3.Dot(rigidbody.velocity, direction) <= maxSpeed)
                rigidbody.AddForce(direction * maxForce);
        }
    }
}
