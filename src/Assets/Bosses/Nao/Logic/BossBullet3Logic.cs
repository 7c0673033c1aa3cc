/*
 * Moves the object in a circle of radius 3 in the XZ plane around center, turning one radian per
 * second, with seed setting its starting angle.
 */
using UnityEngine;

public class BossBullet3Logic : MonoBehaviour
{
    public Vector3 center;
    public float seed;

    private float timer;

    private void Update()
    {
        transform.position = center + new Vector3(Mathf.Cos(timer + seed), 0, Mathf.Sin(timer + seed)) * 3;

        timer += Time.deltaTime;
    }
}
