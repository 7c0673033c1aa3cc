/*
 * Holds only a force vector, zero by default, with no behavior.
 */
using UnityEngine;

public class WaterEmitter : MonoBehaviour
{
    public Vector3 force = Vector3.zero;
}
