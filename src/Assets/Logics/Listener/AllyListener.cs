/*
 * Reads the ally data that AllyEmitter writes into the Mediator. Reports whether the ally is
 * within radius, the vector toward it and its state. Direction and State both go through Positive,
 * so out of range they return zero and Free.
 */
using UnityEngine;

public class AllyListener : MonoBehaviour
{
    Mediator mediator;
    public float radius = 4.0f;

    public static AllyListener Attach(GameObject obj)
    {
        AllyListener a = obj.GetComponent<AllyListener>();
        if (a == null) { return obj.AddComponent<AllyListener>(); } else { return a; }
    }

    private void Awake()
    {
        mediator = Mediator.Attach(gameObject);
    }

    public bool Positive
    {
        get
        {
            // With no published object the result is false. Missing coordinates default to
            // positive infinity, which makes the distance infinite so the check fails.
            if (AllyObject == null) { return false; }
            Vector3 p = new Vector3(
                mediator.GetFloat("System/Ally/PosX", float.PositiveInfinity),
                mediator.GetFloat("System/Ally/PosY", float.PositiveInfinity),
                mediator.GetFloat("System/Ally/PosZ", float.PositiveInfinity)
            );
            // Example: ally at (3,0,0), this object at the origin and radius 4 give distance 3, so
            // the result is true.
            return Vector3.Distance(p, transform.position) < radius;
        }
    }

    public Vector3 Direction
    {
        get
        {
            if (Positive)
            {
                Vector3 p = new Vector3(
                    mediator.GetFloat("System/Ally/PosX", 0.0f),
                    mediator.GetFloat("System/Ally/PosY", 0.0f),
                    mediator.GetFloat("System/Ally/PosZ", 0.0f)
                );
                // Points from this object to the ally and is not normalized.
                return p - transform.position;
            }
            else
            {
                return Vector3.zero;
            }
        }
    }

    public AllyState State
    {
        get
        {
            if (Positive)
            {
                int state = mediator.GetInt("System/Ally/State", 0);
                return (AllyState)state;
            }
            else { return AllyState.Free; }
        }
    }

    public GameObject AllyObject
    {
        get
        {
            return (GameObject)mediator.GetObject("System/Ally/Object", null);
        }
    }
}
