/*
 * Every frame, writes this object's position, the object itself and its AllyState to its Mediator
 * under System/Ally keys, which AllyListener reads back to find the ally.
 */
using UnityEngine;

public class AllyEmitter : MonoBehaviour
{
    Mediator mediator;
    public AllyState state;

    public static AllyEmitter Attach(GameObject obj)
    {
        AllyEmitter p = obj.GetComponent<AllyEmitter>();
        if (p == null) { return obj.AddComponent<AllyEmitter>(); } else { return p; }
    }

    private void Awake()
    {
        mediator = Mediator.Attach(gameObject);
    }

    private void Update()
    {
        mediator.SetFloat("System/Ally/PosX", transform.position.x);
        mediator.SetFloat("System/Ally/PosY", transform.position.y);
        mediator.SetFloat("System/Ally/PosZ", transform.position.z);
        mediator.SetObject("System/Ally/Object", gameObject);
        // The state is stored as its integer value; AllyListener.State casts it back.
        mediator.SetInt("System/Ally/State", (int)state);
    }
}
