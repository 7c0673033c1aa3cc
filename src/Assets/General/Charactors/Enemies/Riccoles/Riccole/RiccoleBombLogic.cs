/*
 * Runs a thrown bomb. A collision or any received damage arms the explosion. The explosion plays a
 * sound once and tells the view through FollowState. It keeps damage active for half a second, and
 * the object is destroyed after one second.
 */
using UnityEngine;

public class RiccoleBombLogic : MonoBehaviour
{
	
	float timer;
	
	float explodeTimer;
	bool explodable;
	bool exploding;
	
	AttackListener attackListener;
	DamageEmitter damageEmitter;

	public AudioClip BombExplode;

	/// <summary>
	/// Arms only before exploding, so later hits do not restart the sound.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
		if(!exploding)
		{
			explodable = true;
		}
	}
	
	void Awake()
	{
		ShadowCaster.Attach(gameObject);
		
		collider.isTrigger = true;
		attackListener = this.gameObject.GetComponent<AttackListener>();
		damageEmitter = this.gameObject.GetComponent<DamageEmitter>();
	}
	
	void Update()
	{
		timer += Time.deltaTime;
		
		if(attackListener.damage > 0.0f && !exploding)
		{
			explodable = true;
		}
		// The bomb stays a trigger for its first 0.2 s, so it collides with nothing and
		// OnCollisionEnter cannot arm it until then.
		if(timer > 0.2f)
		{
			collider.isTrigger = false;
		}
		
		if(explodable)
		{
			// Cleared at once so the sound plays a single time per bomb.
			explodable = false;
			exploding = true;
			SoundSingleton.PlayAsync("General/Charactors/Enemies/Riccoles/Riccole/res/RiccoleBombSound", this.transform.position);
		}
		if(exploding)
		{
			gameObject.BroadcastMessage("FollowState", "Explode", SendMessageOptions.DontRequireReceiver);
			explodeTimer += Time.deltaTime;
			// Damage is emitted while explodeTimer runs from 0 to 0.5 s; destruction follows once
			// it passes 1.0 s.
			damageEmitter.enabled = explodeTimer < 0.5f;
			if(explodeTimer > 1.0f)
			{
				Destroy(gameObject);
			}
		}
	}
}
