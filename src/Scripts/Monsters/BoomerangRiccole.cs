/*
 * An enemy that throws a boomerang which homes in. BoomerangRiccoleLogic idles and wanders with
 * "Charge1" and "Jump1" after 0.8 s. When its AllyListener is Positive, it requests "Charge2" and
 * stores the listener direction as the throw target. BoomerangRiccoleThrowAction spawns the
 * boomerang prefab and launches it with speed capped at 4. RiccoleBoomerangLogic pulls the
 * boomerang every physics step toward its own AllyListener direction with a capped inverse-square
 * force. It destroys the boomerang when it takes damage, when it touches a trigger after its first
 * second, or after 5 seconds. BubbleRiccoleFlowAction is a separate action that applies one
 * velocity burst and then disables itself after a second.
 */
using UnityEngine;

public class BoomerangRiccoleLogic : MonoBehaviour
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
	/// Idle seconds. Reset to 0 whenever the actor is busy, so "Charge1" needs 0.8 s of continuous
	/// idleness.
	/// </summary>
	float timer;
	void Awake()
	{
		ShadowCaster.Attach(gameObject);
		damageEmitter = DamageEmitter.Attach(gameObject);
		attackListener = AttackListener.Attach(gameObject);
		waterListener = WaterListener.Attach(gameObject);
		fallListener = FallListener.Attach(gameObject);
		listener = AllyListener.Attach(gameObject);
		listener.radius = 4f;
		directionParameter = DirectionParameter.Attach(gameObject);
		director = Directer.Attach(gameObject);
		lifeParameter = LifeParameter.Attach(gameObject);
		lifeParameter.life = 1f;
		actor = BasicActor.Attach(gameObject);
		actor.AddAction<EnemyDieAction>("Die");
		actor.AddAction<EnemyDrownAction>("Drown");
		actor.AddAction<EnemyDamageAction>("Damage");
		EnemyWaitAction action = actor.AddAction<EnemyWaitAction>("Charge1");
		action.period = 0.5f;
		action.viewName = "Charge";
		EnemyJumpAction jumpAction = actor.AddProAction<EnemyJumpAction>("Jump1");
		jumpAction.height = 1;
		action = actor.AddAction<EnemyWaitAction>("Charge2");
		action.period = 0.5f;
		action.viewName = "Charge";
		jumpAction = actor.AddProAction<EnemyJumpAction>("Jump2");
		jumpAction.height = 1;
		jumpAction.target = Vector3.zero;
		actor.AddProAction<BoomerangRiccoleThrowAction>("Throw");
		actor.AddAction<EnemyFallAction>("Fall");
	}
	void Update()
	{
		if(actor.current == null)
		{
			if(listener.Positive)
			{
				directionParameter.direction = listener.Direction;
				// Stored uncapped; the throw action limits it to magnitude 4.
				actor.GetAction<BoomerangRiccoleThrowAction>().target = listener.Direction;
				actor.Request("Charge2");
			}
			else
			{
				if(timer > 0.8f)
				{
					Vector3 target = director.GetDirection();		
					directionParameter.direction = target;
					EnemyJumpAction action = actor.GetAction<EnemyJumpAction>("Jump1");
					action.height = 0.8f;
					action.target = target * 1.5f;
					actor.Request("Charge1");
				}
			}
			timer += Time.deltaTime;
		}
		else
		{
			timer = 0;
		}
	}
}
public class BoomerangRiccoleThrowAction : MonoBehaviour
{
	ViewParameter viewParameter;
	float timer;
	public Vector3 target;
	Decision Condition = Decision.RequestOnce;
	void Awake()
	{
		viewParameter = ViewParameter.Attach(gameObject);
	}
	void OnActivate()
	{
		timer = 0;
		viewParameter.view = "Throw";
		GameObject boomerang = (GameObject)Instantiate(Resources.Load("General/Charactors/Enemies/Riccoles/BoomerangRiccole/RiccoleBoomerang"));
		boomerang.transform.position = transform.position;
		// A target of (0,0,10) launches at (0,0,4). A target shorter than 4 is used unchanged.
		boomerang.rigidbody.AddForce(Vector3.ClampMagnitude(target, 4f), ForceMode.VelocityChange);
	}
	void OnDeactivate()
	{
		viewParameter.view = null;
	}
}
public class BoomerangRiccoleView : MonoBehaviour
{
	DirectionParameter directionParameter;
	ViewParameter viewParameter;
	TextureCell cell;	
	float timer;
	void Start()
	{
		cell = TextureCell.Attach(gameObject);
		directionParameter = DirectionParameter.Attach(transform.parent.gameObject);
		viewParameter = ViewParameter.Attach(transform.parent.gameObject);
	}
	void Update()
	{
		// quadrant 1 maps to row 0. Unmatched views, null included, use column 0.
		cell.verticalIndex = directionParameter.quadrant - 1;
		switch(viewParameter.view)
		{
			case "Die": cell.horizontalIndex = 2; break;
			case "Damage": cell.horizontalIndex = 2; break;
			case "Jump": cell.horizontalIndex = 1; break;
			case "Fall": cell.horizontalIndex = 3; break;
			default: cell.horizontalIndex = 0; break;
		}
		timer += Time.deltaTime;
	}
}
public class RiccoleBoomerangLogic : MonoBehaviour
{
	float timer;
	float explodeTimer;
	bool explodable;
	bool exploding;
	AllyListener allyListener;
	AttackListener attackListener;
	DamageEmitter damageEmitter;
	void OnTriggerEnter(Collider collider)
	{
		if(timer > 1f)
		{
			Destroy(gameObject);
		}
	}
	void Awake()
	{
		ShadowCaster.Attach(gameObject);
		collider.isTrigger = true;
		allyListener = AllyListener.Attach(gameObject);
		// A radius of 100 lets the boomerang sense allies far beyond the thrower's radius of 4.
		allyListener.radius = 100;
		attackListener = AttackListener.Attach(gameObject);
		damageEmitter = DamageEmitter.Attach(gameObject);
	}
	void Update()
	{
		timer += Time.deltaTime;
		if(attackListener.damage > 0)
		{
			Destroy(gameObject);
		}
		if(timer > 5)
		{
			Destroy(gameObject);
		}
	}
	void FixedUpdate()
	{
		float length = allyListener.Direction.magnitude;
		// The force is the unit direction times 100 divided by length squared. At length 5 it is
		// 4. At length 2 it would be 25 and is capped to 10. The pull therefore follows an inverse
		// square beyond about 3.16 units and stays constant inside that.
		Vector3 force = Vector3.ClampMagnitude(allyListener.Direction, 1f) / length / length * 100;
		force = Vector3.ClampMagnitude(force, 10);
		// At length 0 the division above gives non-finite values, so force is applied only for a
		// non-zero direction.
		if(length != 0)
		{
			rigidbody.AddForce(force);
		}
	}
}
public class BubbleRiccoleFlowAction : MonoBehaviour
{
	ViewParameter viewParameter;
	float timer;
	public Vector3 direction;
	float maxSpeed = 5;
	Decision Condition = Decision.RequestOccupy;
	void Awake()
	{
		viewParameter = ViewParameter.Attach(gameObject);
	}
	void OnActivate()
	{
		timer = 0;
		viewParameter.view = "Flow";
		// The field is overwritten with the scaled vector. A direction of length 0.5 gives speed
		// 10 on the first activation, but 20 on any later one unless the field is reassigned.
		direction = Vector3.ClampMagnitude(direction, 1f) * 20;
		rigidbody.AddForce(direction, ForceMode.VelocityChange);
	}
	void Update()
	{
		// The timer is checked before it is incremented, so disabling happens on the first frame
		// after more than 1 s has built up since OnActivate.
		if(timer > 1)
		{
			enabled = false;
		}
		timer += Time.deltaTime;
	}
	void FixedUpdate()
	{
	}
	void OnDeactivate()
	{
		viewParameter.view = null;
	}
}
