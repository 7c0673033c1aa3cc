/*
 * Moves the object along direction at eight times that vector's length per second, and destroys it
 * on the first frame after eight seconds have passed.
 */
using UnityEngine;

public class BossBullet4Logic : MonoBehaviour
{
    public Vector3 direction;

    private float timer;

    private void Update()
    {
        transform.position += direction * Time.deltaTime * 8;

        if (timer > 8)
        {
            Destroy(gameObject);
        }

        timer += Time.deltaTime;
    }
}
