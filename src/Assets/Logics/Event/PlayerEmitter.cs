/*
 * Every frame, writes this object's position and the object itself to its Mediator under
 * System/Player keys, which PlayerListener reads to detect the player.
 */
using UnityEngine;

public class PlayerEmitter : MonoBehaviour
{
    Mediator mediator;

    private void Awake()
    {
        mediator = Mediator.Attach(gameObject);
    }

    private void Update()
    {
        mediator.SetFloat("System/Player/PosX", transform.position.x);
        mediator.SetFloat("System/Player/PosY", transform.position.y);
        mediator.SetFloat("System/Player/PosZ", transform.position.z);
        mediator.SetObject("System/Player/Object", gameObject);
    }
}
