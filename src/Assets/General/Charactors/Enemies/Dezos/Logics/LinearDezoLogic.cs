/*
 * Moves the object from its start to start + direction, then runs a disappear and appear cycle
 * before starting over. Update advances the Move, Disappear and Appear states and broadcasts the
 * current one every frame to listeners such as the view; FixedUpdate applies force only while in
 * Move.
 */
using UnityEngine;


    public class LinearDezoLogic : MonoBehaviour
    {
        const float initialAcceleration = 50.0f;

        float mTimer = 0;

        string mState = "Move";

        Vector3 origin = Vector3.zero;

        public float maxSpeed = 2;

        public Vector3 direction = Vector3.forward;


        void Awake()
        {
            ShadowCaster.Attach(gameObject);
                
            origin = transform.position;
        }

        void FixedUpdate()
        {
            if (mState == "Move")
            {
                Vector3 target = origin + direction - transform.position;

                target.Normalize();

                // The force vanishes when velocity equals maxSpeed along the target direction, so
                // speed settles near maxSpeed.
                rigidbody.AddForce(initialAcceleration * (target - rigidbody.velocity / maxSpeed));
            }
        }

        void Update ()
        {
            if (mState == "Move")
            {
                 // Arrival needs the object within 0.01 units of the end point.
                 if (Vector3.Distance(origin + direction, transform.position) < 0.01f)
                    {mState = "Disappear"; mTimer = 0;}
            } 
            else if (mState == "Disappear")
            {
                 mTimer += Time.deltaTime;
                
                // 28 frames of 0.08 s, 2.24 s, the same length as the view's 28-step appear and
                // disappear table.
                if (mTimer > 28 * 0.08f)
                {
                    // Returns to the origin at rest while the object is in the appear phase, so
                    // the next Move starts from standstill.
                    mState = "Appear"; mTimer = 0; rigidbody.position = origin; rigidbody.velocity = Vector3.zero;
                }
            }         
            else if (mState == "Appear")
            {
                mTimer += Time.deltaTime;
                
                if (mTimer > 28 * 0.08f)
                    {mState = "Move"; mTimer = 0;}
            }
            
            gameObject.BroadcastMessage("FollowState", mState, SendMessageOptions.DontRequireReceiver);
        }
    }
