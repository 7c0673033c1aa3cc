/*
 * Drives a water-bound enemy by its state each frame. Awake attaches the shared sensor, parameter
 * and actor components, registers the named actions and records the spawn position. Update acts
 * only while the actor has no current action and the body is in water. It then either turns toward
 * a nearby ally, primes the throw target and requests Flow2, or requests Flow to rise back up to
 * its spawn height.
 */
using UnityEngine;

public class BubbleRiccoleLogic : MonoBehaviour
{
	
	DamageEmitter damageEmitter;
	AttackListener attackListener;
	WaterListener waterListener;
	FallListener fallListener;
	AllyListener listener;
	LifeParameter lifeParameter;
	DirectionParameter directionParameter;
	Directer director;
	
	BasicActor actor;

	/// <summary>
	/// Spawn position captured in Awake; while idle in water below origin.y the enemy requests Flow
	/// to climb back toward it.
	/// </summary>
	Vector3 origin;
	
	void Awake()
	{
		ShadowCaster.Attach(gameObject);

		damageEmitter = DamageEmitter.Attach(gameObject);
		attackListener = AttackListener.Attach(gameObject);
		waterListener = WaterListener.Attach(gameObject);
		fallListener = FallListener.Attach(gameObject);
		listener = AllyListener.Attach(gameObject); 
		listener.radius = 4.0f;
		directionParameter = DirectionParameter.Attach(gameObject);
		director = Directer.Attach(gameObject);
		lifeParameter = LifeParameter.Attach(gameObject);
		lifeParameter.life = 1.0f;
		actor = BasicActor.Attach(gameObject);

		actor.AddAction<EnemyDieAction>("Die");
		actor.AddAction<EnemyDamageAction>("Damage");
		actor.AddAction<BubbleRiccoleFlowAction>("Flow");
		actor.AddAction<BubbleRiccoleFlowAction>("Flow2");
		actor.AddProAction<BubbleRiccoleThrowAction>("Throw");
		
		origin = transform.position;
	}
	
	float timer;
	
	void Update()
	{
		// Heavy drag in water (15) damps the upward Flow pushes; out of water the drag returns to
		// 0.
		rigidbody.drag = waterListener.positive ? 15 : 0;
		
		if(actor.current == null && waterListener.positive)
		{
			if (listener.Positive)
			{
				directionParameter.direction = listener.Direction;
				// Flow and Flow2 share one action type, so the direction is written through the
				// name right before each Request.
				BubbleRiccoleFlowAction action = actor.GetAction<BubbleRiccoleFlowAction>("Flow2");
				action.direction = Vector3.up * 2.0f;
				actor.GetAction<BubbleRiccoleThrowAction>().target = listener.Direction;
				actor.Request("Flow2");
			}
			else if (origin.y > transform.position.y)
			{
				BubbleRiccoleFlowAction action = actor.GetAction<BubbleRiccoleFlowAction>("Flow");
				action.direction = Vector3.up * 3.0f;
				actor.Request("Flow");
			}
			
			timer += Time.deltaTime;
		}
		else
		{
			// Any running action, or leaving the water, resets the idle timer.
			timer = 0.0f;
		}
	}
}
