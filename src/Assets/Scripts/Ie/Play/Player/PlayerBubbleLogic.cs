/*
 * Rising bubble with a random scale from 0.3 to 0.6. It climbs 1 unit per second and sways around
 * its spawn x as r*sin(timer), where r is random in [-1, 1]. It destroys itself once it is outside
 * water.
 */
using UnityEngine;
using System;

public class PlayerBubbleLogic : MonoBehaviour{

	private WaterListener listener;

	private float timer;

	private float originalX;

    private float r;
	
	private void Awake()
	{
		Animator4.Attach(gameObject);
		transform.localScale = Vector3.one * UnityEngine.Random.Range(0.3f, 0.6f);
		originalX = transform.position.x;
        r = UnityEngine.Random.Range(-1.0f, 1.0f);

        listener = WaterListener.Attach(gameObject);
        listener.radius = 0.1f;
	}
	
	private void Update()
	{
		Vector3 position = transform.position;
        position.x = originalX + r * Mathf.Sin(timer);
		position.y += Time.deltaTime;
		transform.position = position;
		timer += Time.deltaTime;
		// Being outside water is not checked during the first 0.03 s.
		if (timer > 0.03f && !listener.positive)
		{
			Destroy(gameObject);
		}
	}
	
}
