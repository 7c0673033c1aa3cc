/*
 * Hides a dust puff for its first 0.2 seconds, then shrinks it linearly from size to zero over
 * lifeTime and destroys it.
 */
using UnityEngine;

public class DustLogic : MonoBehaviour {

	public float lifeTime = 1;

	public float size = 1;

	private float timer = -0.2f;
	
	private void Update()
	{
		timer += Time.deltaTime;
		renderer.enabled = timer > 0;
		if (timer > 0)
		{
			transform.localScale = new Vector3(size * (1 - timer / lifeTime), size * (1 - timer / lifeTime), size * (1 - timer / lifeTime));
			if (timer > lifeTime)
			{
				Destroy(gameObject);
			}
		}
	}
}
