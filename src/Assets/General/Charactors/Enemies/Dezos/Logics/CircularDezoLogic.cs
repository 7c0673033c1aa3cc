/*
 * Drives the object around a horizontal circle that passes through its starting point, completing
 * one lap every period seconds.
 */
using UnityEngine;


public class CircularDezoLogic : MonoBehaviour
{
    float timer;

    Vector3 origin = Vector3.zero;

    public float period = 2;
    public Vector3 center = Vector3.up;


    void Awake()
    {
        ShadowCaster.Attach(gameObject);
        
        origin = transform.position;
        
        // Flattening the center offset keeps the circle in the horizontal plane.
        center.y = 0;
        
        gameObject.BroadcastMessage("FollowState", "Move", SendMessageOptions.DontRequireReceiver);
    }
 
    void FixedUpdate()
    {
        // At timer 0 the rotated offset equals center, so the target is the origin; half a period
        // later it is origin + 2 × center, the far side.
        Vector3 target = origin + center - Quaternion.AngleAxis(360 * timer / period, Vector3.up) * center;

        // Acceleration that would reach the target in one step after removing the travel from
        // current velocity, scaled by 1.2.
        rigidbody.AddForce(1.2f * (target - transform.position - rigidbody.velocity * Time.deltaTime) / Time.deltaTime / Time.deltaTime, ForceMode.Acceleration);
            
        timer += Time.deltaTime;
    }
}
