/*
 * Drives a boss copy that chases a point moving on three independent sine curves, shows a barrier
 * child while the ally listener's Direction is shorter than 0.6, and explodes as soon as any
 * damage arrives. Awake picks a random frequency and phase for each axis and places the copy at
 * the curve's start. Update reads the ally and attack listeners and advances the timer.
 * FixedUpdate steers the rigidbody toward the curve at that timer.
 */
using UnityEngine;

public class BossCopyLogic : MonoBehaviour
{
    private float frequencyX;
    private float frequencyY;
    private float frequencyZ;
    private float phaseX;
    private float phaseY;
    private float phaseZ;

    private float timer;

    private AllyListener allyListener;
    private DirectionParameter directionParameter;
    private AttackListener attackListener;

    private GameObject child;

    private void Awake()
    {
        ShadowCaster.Attach(gameObject);

        allyListener = AllyListener.Attach(gameObject);
        allyListener.radius = 100;
        directionParameter = DirectionParameter.Attach(gameObject);

        attackListener = AttackListener.Attach(gameObject);
        child = transform.FindChild("BossCopyBarrierView").gameObject;
        child.SetActiveRecursively(false);

        frequencyX = Random.Range(0.4f, 0.5f);
        frequencyY = Random.Range(0.4f, 0.5f);
        frequencyZ = Random.Range(0.4f, 0.5f);
        phaseX = Random.Range(0, Mathf.PI * 2);
        phaseY = Random.Range(0, Mathf.PI * 2);
        phaseZ = Random.Range(0, Mathf.PI * 2);

        // Equals the FixedUpdate destination at timer zero, so the copy starts on its path; x and
        // z span -8..8 and y spans 1..3.
        transform.position = new Vector3(Mathf.Sin(phaseX) * 8, Mathf.Sin(phaseY) + 2, Mathf.Sin(phaseZ) * 8);
    }

    private void Update()
    {
        directionParameter.direction = allyListener.Direction;

        // Switched off every frame and back on below, so the barrier shows only on frames where
        // the condition holds.
        child.SetActiveRecursively(false);

        if(allyListener.Direction.magnitude < 0.6f)
        {
            child.SetActiveRecursively(true);
        }

        if(attackListener.damage > 0)
        {
            ExplosionLogic.Raise(transform.position, true, true);

            Destroy(gameObject);
        }

        timer += Time.deltaTime;
    }

    private void FixedUpdate()
    {
        Vector3 destination = new Vector3(Mathf.Sin(timer * frequencyX + phaseX) * 8, Mathf.Sin(timer * frequencyY + phaseY) + 2, Mathf.Sin(timer * frequencyZ + phaseZ) * 8);

        // Acceleration that would close the gap to destination in one step after allowing for the
        // current velocity's drift, scaled by 1.2; e.g. a gap of 0.1 with zero velocity and a 0.02
        // step gives 1.2*0.1/0.0004 = 300.
        rigidbody.AddForce(1.2f * (destination - transform.position - rigidbody.velocity * Time.deltaTime) / Time.deltaTime / Time.deltaTime, ForceMode.Acceleration);
    }
}
