/*
 * Draws a line along direction, holds still for 0.6 seconds, then travels along direction at ten
 * times its length per second, and is destroyed after two seconds.
 */
using UnityEngine;

public class BossBulletLogic : MonoBehaviour
{
    public Vector3 direction;

    private float timer;

    private LineRenderer lineRenderer;

    private void Awake()
    {
        lineRenderer = gameObject.GetComponent<LineRenderer>();
    }

    private void Update()
    {
        // Line point 1 sits 100 times direction away from point 0, so the drawn line's length
        // scales with direction's length.
        lineRenderer.SetPosition(1, direction * 100);

        if (timer > 0.6f)
        {
            transform.position += direction * Time.deltaTime * 10;
        }

        if (timer > 2)
        {
            Destroy(gameObject);
        }

        timer += Time.deltaTime;
    }
}
