/*
 * Holds the object near its spawn point on the ground plane with a spring-like horizontal force.
 */
using UnityEngine;


    public class DezoLogic : MonoBehaviour
    {

        string mState = "Move";

        Vector3 origin = Vector3.zero;



        void Awake()
        {
            ShadowCaster.Attach(gameObject);
                
            origin = transform.position;
            
            gameObject.BroadcastMessage("FollowState", mState, SendMessageOptions.DontRequireReceiver);
        }

        void FixedUpdate()
        {
            Vector3 direction = origin - transform.position;

            direction.y = 0;
            
            // Beyond one unit the pull is capped at 20; closer in it shrinks with distance, so 0.5
            // units away gives a force of 10.
            if (direction.magnitude > 1)
                direction.Normalize();
                
            rigidbody.AddForce(direction * 20);
        }
    }
