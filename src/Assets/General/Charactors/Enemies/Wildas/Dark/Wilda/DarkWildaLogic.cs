/*
 * Sets up a three-life enemy that fires bullet fans at nearby allies. Awake attaches sensors and
 * registers Die, Drown, Damage, Launch and Fall. Update turns toward the ally direction every
 * frame. It requests Launch once it has been idle over 0.5 s with an ally in range.
 */
using UnityEngine;

public class DarkWildaLogic : MonoBehaviour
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
		
		attackListener = AttackListener.Attach(gameObject);
		damageEmitter = DamageEmitter.Attach(gameObject);
		waterListener = WaterListener.Attach(gameObject);
		fallListener = FallListener.Attach(gameObject);
		listener = AllyListener.Attach(gameObject); 
		listener.radius = 4.0f;
		directionParameter = DirectionParameter.Attach(gameObject);
		director = Directer.Attach(gameObject);
		lifeParameter = LifeParameter.Attach(gameObject);
		lifeParameter.maxLife = 3.0f;
		lifeParameter.life = 3.0f;
		actor = BasicActor.Attach(gameObject);
		
		actor.AddAction<EnemyDieAction>("Die");
		actor.AddAction<EnemyDrownAction>("Drown");
		actor.AddAction<EnemyDamageAction>("Damage");
		actor.AddAction<DarkWildaLaunchAction>("Launch");
		actor.AddAction<EnemyFallAction>("Fall");
	}
	
	float timer;
	
	void Update()
	{
		// Facing follows the listener even while an action runs.
		directionParameter.direction = listener.Direction;
		if(actor.current == null)
		{
			if (listener.Positive && timer > 0.5f)
			{
				Vector3 goal = listener.Direction;
				// The vertical part is dropped so the launch direction is level.
				goal.y = 0.0f;
				actor.GetAction<DarkWildaLaunchAction>().direction = goal;
				
				actor.Request("Launch");
			}
			
			timer += Time.deltaTime;
		}
		else
		{
			// Idle time resets during any action, so launches are separated by at least 0.5 s of
			// idleness.
			timer = 0.0f;
		}
	}
}
