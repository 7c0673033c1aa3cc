/*
 * Sets up a Red Wilda and decides when it attacks. Awake attaches the listeners, parameters and
 * actor, gives it three life points and registers its actions by name. Update faces the direction
 * the ally listener reports and requests Launch when it has been idle long enough.
 */
using UnityEngine;


public class RedWildaLogic : MonoBehaviour
{
	private DamageEmitter damageEmitter;
	private AttackListener attackListener;
	private WaterListener waterListener;
	private FallListener fallListener;
	private AllyListener listener;

	private LifeParameter lifeParameter;
	private DirectionParameter directionParameter;
	private Directer director;
	private BasicActor actor;

	private float timer;
	
	private void Awake()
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
		actor.AddAction<RedWildaLaunchAction>("Launch");
		actor.AddAction<EnemyFallAction>("Fall");
	}

	private void Update()
	{
		directionParameter.direction = listener.Direction;
		// The timer counts only while no action runs and resets whenever one does, so a Launch
		// needs more than 0.5 seconds of idleness after the previous action ends.
		if (actor.current == null)
		{
			if (listener.Positive && timer > 0.5f)
			{
                Vector3 direction = listener.Direction;
                // Zeroing y keeps the launch horizontal whatever the height difference to the
                // target.
                direction.y = 0.0f;
                actor.GetAction<RedWildaLaunchAction>().direction = direction;
				actor.Request("Launch");
			}
			timer += Time.deltaTime;
		}
		else
		{
			timer = 0.0f;
		}
	}
}
