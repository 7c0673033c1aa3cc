/*
 * Sets up a one-life hopping enemy with its own throw action. Whenever the actor is idle, it
 * either faces a nearby ally and requests Charge2 with the throw aimed at that ally, or, after 0.8
 * idle seconds, requests Charge1 toward the director's direction. Awake registers Die, Drown,
 * Damage, two 0.5 s Charge waits, two jumps, Throw and Fall on the actor.
 */
using UnityEngine;

public class ZombiRiccoleLogic : MonoBehaviour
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
		actor.AddAction<EnemyDrownAction>("Drown");
		actor.AddAction<EnemyDamageAction>("Damage");
		EnemyWaitAction waitAction = actor.AddAction<EnemyWaitAction>("Charge1");
		waitAction.period = 0.5f;
		waitAction.viewName = "Charge";
		EnemyJumpAction jumpAction = actor.AddProAction<EnemyJumpAction>("Jump1");
		jumpAction.height = 1.0f;
		waitAction = actor.AddAction<EnemyWaitAction>("Charge2");
		waitAction.period = 0.5f;
		waitAction.viewName = "Charge";
		jumpAction = actor.AddProAction<EnemyJumpAction>("Jump2");
		jumpAction.height = 1.0f;
		// Jump2 is fixed to a zero target here; Jump1 is the hop that Update reconfigures.
		jumpAction.target = Vector3.zero;
		actor.AddProAction<ZombiRiccoleThrowAction>("Throw");
		actor.AddAction<EnemyFallAction>("Fall");
	}
	
	float timer;
	
	void Update()
	{
		if(actor.current == null)
		{
			if (listener.Positive)
			{
				directionParameter.direction = listener.Direction;
				// The throw uses the same ally direction the enemy turns to face.
				actor.GetAction<ZombiRiccoleThrowAction>().target = listener.Direction;
				actor.Request("Charge2");
			}
			else if (timer > 0.8f)
			{
				Vector3 goal = director.GetDirection();
				directionParameter.direction = goal;
				EnemyJumpAction action = actor.GetAction<EnemyJumpAction>("Jump1");
				// Jump1 is lowered from 1.0 to 0.8 and aimed 1.5 times the director's direction,
				// so (0,0,-1) becomes (0,0,-1.5).
				action.height = 0.8f;
				action.target = goal * 1.5f;
				actor.Request("Charge1");
			}
			
			timer += Time.deltaTime;
		}
		else
		{
			// Any running action zeroes the idle timer, restarting the 0.8 s wait.
			timer = 0.0f;
		}
	}
}
