/*
 * Spins a physics object and pulls it along the ally listener's direction with a force that grows
 * as the distance shrinks, capped at 10. It is destroyed when it takes damage, which raises the
 * enemy death effect, or when it is within one unit after its timer passes 8.
 */
using UnityEngine;

public class DarkStarLogic : MonoBehaviour
{
    private AttackListener attackListener;
    private AllyListener allyListener;

    /// <summary>
    /// Starting at 0.5 means the proximity check in Update becomes active after 7.5 seconds.
    /// </summary>
    private float timer = 0.5f;

    private void Awake()
    {
        attackListener = AttackListener.Attach(gameObject);
        allyListener = AllyListener.Attach(gameObject);
        allyListener.radius = 1000;
    }

    private void FixedUpdate()
    {
        float distance = allyListener.Direction.magnitude;
        // The direction is clamped to unit length, divided by distance squared and multiplied by
        // 1000: at distance 20 this gives 1000 / 400 = 2.5, and at distance 5 it gives 40, which
        // the next line caps to 10.
        Vector3 force = Vector3.ClampMagnitude(allyListener.Direction, 1) / distance / distance * 1000;
        force = Vector3.ClampMagnitude(force, 10);

        // At zero distance the division above is not finite, so no force is applied.
        if(distance != 0)
        rigidbody.AddForce(force);
    }

    private void OnTriggerEnter(Collider collider)
    {
    }

    private void Update()
    {
        transform.Rotate(0, 0, Time.deltaTime * 360);

        if (attackListener.damage > 0)
        {
            EnemyDieLogic.Raise(transform.position);

            Destroy(gameObject);
        }

        if(timer > 8)
        {
            if(allyListener.Direction.magnitude < 1)
            {
                Destroy(gameObject);
            }            
        }

        timer += Time.deltaTime;
    }
}
