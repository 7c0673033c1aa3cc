/*
 * Moves a spawned bubble steadily upward and removes it once it takes damage or two seconds pass;
 * Awake makes its collider a trigger.
 */
using UnityEngine;

public class RiccoleBubbleLogic : MonoBehaviour
{
	
	float timer;
	
	float explodeTimer;
	bool explodable;
	bool exploding;
	
	AttackListener attackListener;
	DamageEmitter damageEmitter;
	
	void OnCollisionEnter(Collision collision)
	{
		
	}
	
	void Awake()
	{
		ShadowCaster.Attach(gameObject);

		collider.isTrigger = true;
		// Fetched with GetComponent rather than Attach, so the prefab must already carry
		// AttackListener and DamageEmitter for Update to read the damage.
		attackListener = this.gameObject.GetComponent<AttackListener>();
		damageEmitter = this.gameObject.GetComponent<DamageEmitter>();
	}
	
	float maxSpeed = 1.6f;
	
	void Update()
	{
		timer += Time.deltaTime;
		
		if(attackListener.damage > 0.0f)
		{
			Destroy(gameObject);
		}
		if(timer > 2.0f)
		{
			Destroy(gameObject);
		}
	}
	void FixedUpdate()
	{
		// Adds 1 unit of upward velocity each physics step while upward speed is at most 1.6, so a
		// bubble at 1.5 can reach 2.5 before the pushes stop.
		if(Vector3.Dot(rigidbody.velocity, Vector3.up) <= maxSpeed)
		{
			rigidbody.AddForce(Vector3.up, ForceMode.VelocityChange);
		}
	}
}
