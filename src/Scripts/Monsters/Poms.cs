/*
 * Three pom enemy variants follow one pattern. A Logic component fills a BasicActor with named
 * actions; on idle frames it either reacts to its AllyListener with a menace followed by an
 * attack, or runs a fallback movement. A View on a child object turns the parent's
 * DirectionParameter and ViewParameter into a TextureCell row and column. The rock variant hops on
 * land and is sent back to its spawn point by RockPomWarpAction once it strays more than 10 units.
 * The sky variant holds its position with a spring-like acceleration while menacing and flies back
 * when below its spawn height. The water variant acts only while WaterListener is positive, uses
 * heavy drag in water, and flows upward when below its spawn height.
 */
using UnityEngine;
using System;

public class PomView : MonoBehaviour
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
		// quadrant 1 maps to row 0.
		cell.verticalIndex = directionParameter.quadrant - 1;
		// Die and Damage share column 2, Attack uses 3 and Charge uses 1. Null and every other
		// view show column 0.
		switch(viewParameter.view)
		{
			case "Die": cell.horizontalIndex = 2; break;
			case "Damage": cell.horizontalIndex = 2; break;
			case "Attack": cell.horizontalIndex = 3; break;
			case "Charge": cell.horizontalIndex = 1; break;
			default: cell.horizontalIndex = 0; break;
		}
		timer += Time.deltaTime;
	}
}

public class SkyPomAttackAction : MonoBehaviour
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
		// The 0.5 s window counts from this reset.
		timer = 0;
		viewParameter.view = "Attack";
		AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("General/Charactors/Enemies/Poms/res/PomDash"), transform.position);		
		// Speed is random on each activation: a direction of length 1 or more becomes a vector of
		// length 6 to 12. System is also imported, so Random must be qualified.
		direction = Vector3.ClampMagnitude(direction, 1f) * UnityEngine.Random.Range(6f, 12f);
		rigidbody.AddForce(direction, ForceMode.VelocityChange);
	}
	void Update()
	{
		// Checked before the increment, so the component disables itself on the first frame after
		// 0.5 s.
		if(timer > 0.5f)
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
public class RockPomLogic : MonoBehaviour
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
	float timer;
	void Awake()
	{
		ShadowCaster.Attach(gameObject);
		damageEmitter = DamageEmitter.Attach(gameObject);
		attackListener = AttackListener.Attach(gameObject);
		waterListener = WaterListener.Attach(gameObject);
		fallListener = FallListener.Attach(gameObject);
		listener = AllyListener.Attach(gameObject);
		listener.radius = 3;
		directionParameter = DirectionParameter.Attach(gameObject);
		director = Directer.Attach(gameObject);
		lifeParameter = LifeParameter.Attach(gameObject);
		// Two hit points, set as both the maximum and the current value.
		lifeParameter.maxLife = 2;
		lifeParameter.life = 2;
		actor = BasicActor.Attach(gameObject);
		actor.AddAction<EnemyDieAction>("Die");
		actor.AddAction<EnemyDamageAction>("Damage");
		actor.AddAction<EnemyDrownAction>("Die");
		actor.AddAction<RockPomWarpAction>("Warp");
		// This period of 1 is replaced by a random 0.1–0.2 s before every request in Update.
		EnemyWaitAction action = actor.AddAction<EnemyWaitAction>("Menace");
		action.period = 1;
		action.viewName = "Attack";
		actor.AddProAction<EnemyJumpAction>("Jump1");
		actor.AddProAction<RockPomAction>("Attack");
		action = actor.AddAction<EnemyWaitAction>("Charge");
		action.period = 0.5f;
		action.viewName = "Charge";
		actor.AddProAction<EnemyJumpAction>("Jump2");
		actor.AddAction<EnemyFallAction>("Fall");
	}
	void Update()
	{		
		// Refreshed on every frame, even while an action runs, so RockPomAction's OnActivate reads
		// the latest listener direction.
		actor.GetAction<RockPomAction>().direction = listener.Direction;
		if(actor.current == null)
		{
			if(listener.Positive)
			{
				directionParameter.direction = listener.Direction;
				// The jump target drops the vertical part: a direction of (2,1,0) gives a target
				// of (2,0,0).
				Vector3 horizon = listener.Direction;
				horizon.y = 0;
				// The menace sound plays on every idle frame that reaches this branch.
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("General/Charactors/Enemies/Poms/res/PomMenace"), transform.position);		
				actor.GetAction<EnemyWaitAction>("Menace").period = UnityEngine.Random.Range(0.1f, 0.2f);
				EnemyJumpAction action = actor.GetAction<EnemyJumpAction>("Jump1");
				action.height = 1.5f;
				action.target = horizon;
				actor.Request("Menace");
			}
			else
			{
				// Only after 0.8 s of continuous idleness does the pom wander with Jump2 toward
				// the Directer direction scaled by 1.5.
				if(timer > 0.8f)
				{
					Vector3 target = director.GetDirection();		
					directionParameter.direction = target;
					EnemyJumpAction action = actor.GetAction<EnemyJumpAction>("Jump2");
					action.height = 0.8f;
					action.target = target * 1.5f;
					actor.Request("Charge");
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
public class RockPomWarpAction : MonoBehaviour
{
	/// <summary>
	/// Spawn position captured in Awake. Condition measures drift from it, and OnActivate returns
	/// the pom to it.
	/// </summary>
	Vector3 origin;
	ViewParameter viewParameter;
	Decision Condition()
	{
		// Spawned at (0,0,0) and pushed to (8,0,7), the distance is about 10.63, so the warp
		// fires. At (6,0,8) it is exactly 10, so it does not.
		if(Vector3.Distance(transform.position, origin) > 10)
		{
			return Decision.Once;
		}
		return Decision.Idle;
	}
	void Awake()
	{
		viewParameter = ViewParameter.Attach(gameObject);
		origin = transform.position;
	}
	void OnActivate()
	{
		viewParameter.view = null;
		// The warp position is raised before the move. Velocity is then zeroed so no old motion
		// carries over from the origin, and the component disables itself within the same call.
		WarpLogic.Raise(transform.position);
		transform.position = origin;
		rigidbody.velocity = Vector3.zero;
		enabled = false;
	}
	void OnDeactivate()
	{
		viewParameter.view = null;
	}
}
public class RockPomAction : MonoBehaviour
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
		viewParameter.view = "Attack";
		AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("General/Charactors/Enemies/Poms/res/PomDash"), transform.position);		
		// A direction of length 1 or more adds velocity of exactly 15. A shorter one adds
		// proportionally less, so length 0.5 adds 7.5.
		rigidbody.AddForce(Vector3.ClampMagnitude(direction, 1f) * 15, ForceMode.VelocityChange);
	}
	void Update()
	{
		// Checked before the increment, so the dash ends on the first frame after 0.4 s.
		if(timer > 0.4f)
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
public class RockPomView : MonoBehaviour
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
		cell.verticalIndex = directionParameter.quadrant - 1;
		// Same columns as PomView: Die and Damage 2, Attack 3, Charge 1, anything else 0.
		switch(viewParameter.view)
		{
			case "Die": cell.horizontalIndex = 2; break;
			case "Damage": cell.horizontalIndex = 2; break;
			case "Attack": cell.horizontalIndex = 3; break;
			case "Charge": cell.horizontalIndex = 1; break;
			default: cell.horizontalIndex = 0; break;
		}
		timer += Time.deltaTime;
	}
}
public class SkyPomLogic : MonoBehaviour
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
	/// Spawn position from Awake. Its height is the threshold for flying back, and the offset to it
	/// steers the flight.
	/// </summary>
	Vector3 origin;
	float timer;
	void Awake()
	{
		ShadowCaster.Attach(gameObject);
		damageEmitter = DamageEmitter.Attach(gameObject);
		attackListener = AttackListener.Attach(gameObject);
		waterListener = WaterListener.Attach(gameObject);
		fallListener = FallListener.Attach(gameObject);
		listener = AllyListener.Attach(gameObject);
		listener.radius = 3;
		directionParameter = DirectionParameter.Attach(gameObject);
		director = Directer.Attach(gameObject);
		lifeParameter = LifeParameter.Attach(gameObject);
		lifeParameter.maxLife = 1;
		lifeParameter.life = 1;
		actor = BasicActor.Attach(gameObject);
		actor.AddAction<EnemyDieAction>("Die");
		actor.AddAction<EnemyDamageAction>("Damage");
		actor.AddAction<EnemyDrownAction>("Die");
		actor.AddAction<SkyPomMenaceAction>("Menace");
		actor.AddProAction<SkyPomAttackAction>("Attack");
		actor.AddAction<EnemyFlyAction>("Fly");
		origin = transform.position;
	}
	void Update()
	{
		if(actor.current == null)
		{
			if(listener.Positive)
			{
				directionParameter.direction = listener.Direction;
				// The menace holds the position the pom has now. The attack direction is stored in
				// the same frame for SkyPomAttackAction's OnActivate.
				actor.GetAction<SkyPomMenaceAction>().position = transform.position;
				actor.GetAction<SkyPomAttackAction>().direction = listener.Direction;
				actor.Request("Menace");
			}
			else
			{
				// Flight is requested only below the spawn height. At or above it, an idle pom
				// with no sighting does nothing.
				if(origin.y > transform.position.y)
				{
					// Clamping happens before y is zeroed, so a steep offset leaves a short
					// horizontal part. An offset of (0,3,4) clamps to (0,0.6,0.8), faces (0,0,0.8)
					// and flies along (0,5,0.8).
					Vector3 horizon = Vector3.ClampMagnitude(origin - transform.position, 1f);
					horizon.y = 0;
					directionParameter.direction = horizon;
					EnemyFlyAction action = actor.GetAction<EnemyFlyAction>();
					horizon.y = 5;
					action.direction = horizon;
					actor.Request("Fly");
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
public class SkyPomMenaceAction : MonoBehaviour
{
	ViewParameter viewParameter;
	float timer;
	public Vector3 position;
	float maxSpeed = 5;
	Decision Condition = Decision.RequestOccupy;
	void Awake()
	{
		viewParameter = ViewParameter.Attach(gameObject);
	}
	void OnActivate()
	{
		timer = 0;
		viewParameter.view = "Attack";
	}
	void Update()
	{
		// The menace lasts 0.2 s, checked before the increment.
		if(timer > 0.2f)
		{
			enabled = false;
		}
		timer += Time.deltaTime;
	}
	void FixedUpdate()
	{
		if(enabled)
		{
			// Acceleration equals 1.2 times the offset left after coasting one step, divided by dt
			// squared, which closes that offset in one step with 20% extra. Inside FixedUpdate,
			// Time.deltaTime is the fixed step. With dt 0.02, at the target and moving at (1,0,0),
			// this gives −60 along x, changing velocity by −1.2 to (−0.2,0,0).
			rigidbody.AddForce(1.2f * (position - transform.position - rigidbody.velocity * Time.deltaTime) / Time.deltaTime / Time.deltaTime, ForceMode.Acceleration);
		}
	}
	void OnDeactivate()
	{
		viewParameter.view = null;
	}
}
public class SkyPomView : MonoBehaviour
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
		cell.verticalIndex = directionParameter.quadrant - 1;
		// Unlike PomView, a null or unknown view shows column 1, and Flow shows column 0.
		switch(viewParameter.view)
		{
			case "Die": cell.horizontalIndex = 2; break;
			case "Damage": cell.horizontalIndex = 2; break;
			case "Attack": cell.horizontalIndex = 3; break;
			case "Flow": cell.horizontalIndex = 0; break;
			default: cell.horizontalIndex = 1; break;
		}
		timer += Time.deltaTime;
	}
}
public class WaterPomAttackAction : MonoBehaviour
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
		viewParameter.view = "Attack";
		AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("General/Charactors/Enemies/Poms/res/PomDash"), transform.position);		
		// Launch speed is a random 30–40 along the direction clamped to length 1.
		direction = Vector3.ClampMagnitude(direction, 1f) * UnityEngine.Random.Range(30f, 40f);
		maxSpeed = UnityEngine.Random.Range(5f, 9f);
		rigidbody.AddForce(direction, ForceMode.VelocityChange);
	}
	void Update()
	{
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
public class WaterPomFlowAction : MonoBehaviour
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
		// Clamps to length 1, scales to 20 and overwrites the field, so the launch speed is at
		// most 20.
		direction = Vector3.ClampMagnitude(direction, 1f) * 20;
		rigidbody.AddForce(direction, ForceMode.VelocityChange);
	}
	void Update()
	{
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
public class WaterPomLogic : MonoBehaviour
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
	Vector3 origin;
	float timer;
	void Awake()
	{
		ShadowCaster.Attach(gameObject);
		damageEmitter = DamageEmitter.Attach(gameObject);
		attackListener = AttackListener.Attach(gameObject);
		waterListener = WaterListener.Attach(gameObject);
		fallListener = FallListener.Attach(gameObject);
		listener = AllyListener.Attach(gameObject);
		listener.radius = 3;
		directionParameter = DirectionParameter.Attach(gameObject);
		director = Directer.Attach(gameObject);
		lifeParameter = LifeParameter.Attach(gameObject);
		lifeParameter.life = 1;
		actor = BasicActor.Attach(gameObject);
		actor.AddAction<EnemyDieAction>("Die");
		actor.AddAction<EnemyDamageAction>("Damage");
		EnemyWaitAction action = actor.AddAction<EnemyWaitAction>("Menace");
		action.period = 1;
		action.viewName = "Attack";
		actor.AddProAction<WaterPomAttackAction>("Attack");
		actor.AddAction<WaterPomFlowAction>("Flow");
		// Spawn position. Only its height is used, as the level below which the pom flows.
		origin = transform.position;
	}
	void Update()
	{
		// Drag is 15 in water and 0 outside it. It is set every frame, so it changes as soon as
		// the listener does.
		rigidbody.drag = waterListener.positive ? 15 : 0;
		// Outside water the pom never starts an action, and its idle timer stays at 0.
		if(actor.current == null && waterListener.positive)
		{
			if(listener.Positive)
			{
				directionParameter.direction = listener.Direction;
				// Unlike the rock variant, this keeps the vertical part of the direction.
				Vector3 horizon = listener.Direction;
				AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("General/Charactors/Enemies/Poms/res/PomMenace"), transform.position);		
				// The Menace period of 1 from Awake is replaced by a random 0.3–0.8 s each time.
				actor.GetAction<EnemyWaitAction>("Menace").period = UnityEngine.Random.Range(0.3f, 0.8f);
				actor.GetAction<WaterPomAttackAction>().direction = horizon;
				actor.Request("Menace");
			}
			else
			{
				if(origin.y > transform.position.y)
				{
					Vector3 direction = director.GetDirection();		
					directionParameter.direction = direction;
					WaterPomFlowAction action = actor.GetAction<WaterPomFlowAction>();
					// Forcing y to 3 makes the flow mostly upward. (1,0,0) becomes (1,3,0), which
					// the flow action clamps to about (0.32,0.95,0) and scales to about
					// (6.3,19.0,0).
					direction.y = 3;
					action.direction = direction;
					actor.Request("Flow");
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
public class WaterPomView : MonoBehaviour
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
		cell.verticalIndex = directionParameter.quadrant - 1;
		// Same column choice as SkyPomView: null or unknown views show column 1.
		switch(viewParameter.view)
		{
			case "Die": cell.horizontalIndex = 2; break;
			case "Damage": cell.horizontalIndex = 2; break;
			case "Attack": cell.horizontalIndex = 3; break;
			case "Flow": cell.horizontalIndex = 0; break;
			default: cell.horizontalIndex = 1; break;
		}
		timer += Time.deltaTime;
	}
}
