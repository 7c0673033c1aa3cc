/*
 * Reads the player position and object that PlayerEmitter writes into the Mediator. Reports
 * whether the player is within radius and the vector toward it.
 */
using UnityEngine;

public class PlayerListener : MonoBehaviour
{
    Mediator mediator;
    /// <summary>
    /// The default detection distance is one unit, smaller than AllyListener's four.
    /// </summary>
    public float radius = 1.0f;

    public static PlayerListener Attach(GameObject obj)
    {
        PlayerListener p = obj.GetComponent<PlayerListener>();
        if (p == null) { return obj.AddComponent<PlayerListener>(); } else { return p; }
    }

    private void Awake()
    {
        mediator = Mediator.Attach(gameObject);
    }

    public bool Positive
    {
        get
        {
            // With no published player object the result is false. Missing coordinates default to
            // infinity, so the distance check fails.
            if (playerObject == null) { return false; }
            Vector3 p = new Vector3(
                mediator.GetFloat("System/Player/PosX", float.PositiveInfinity),
                mediator.GetFloat("System/Player/PosY", float.PositiveInfinity),
                mediator.GetFloat("System/Player/PosZ", float.PositiveInfinity)
            );
            return Vector3.Distance(p, transform.position) < radius;
        }
    }

    public Vector3 direction
    {
        get
        {
            // Returns zero when the player is out of range; otherwise returns the unnormalized
            // vector from this object to the player.
            if (Positive)
            {
                Vector3 p = new Vector3(
                    mediator.GetFloat("System/Player/PosX", 0.0f),
                    mediator.GetFloat("System/Player/PosY", 0.0f),
                    mediator.GetFloat("System/Player/PosZ", 0.0f)
                );
                return p - transform.position;
            }
            else
            {
                return Vector3.zero;
            }
        }
    }

    public GameObject playerObject
    {
        get
        {
            return (GameObject)mediator.GetObject("System/Player/Object", null);
        }
    }
}
