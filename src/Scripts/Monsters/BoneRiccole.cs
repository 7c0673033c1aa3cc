/*
 * An enemy that throws bones. BoneRiccoleLogic fills a BasicActor with named actions in Awake. On
 * each frame with no action running, it either aims "Charge2" along its AllyListener direction
 * when that listener is Positive, or, after 0.8 s of idleness, sets up a "Charge1" wander jump in
 * a Directer-chosen direction. BoneRiccoleThrowAction spawns the bone prefab at the thrower's
 * position and launches it along the stored target. BoneRiccoleView sits on a child object and
 * reads the parent's direction and view to pick a sprite cell. RiccoleBoneLogic decides when a
 * thrown bone disappears.
 */
using UnityEngine;

public class BoneRiccoleLogic : MonoBehaviour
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
	/// Seconds spent idle. It grows only while no action runs and returns to 0 whenever one does,
	/// so the wander needs 0.8 s of unbroken idleness.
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
		// Jump2 keeps this zero target. Jump1's height and target are rewritten by Update before
		// every "Charge1" request.
		jumpAction.target = Vector3.zero;
		actor.AddProAction<BoneRiccoleThrowAction>("Throw");
		actor.AddAction<EnemyFallAction>("Fall");
	}
	void Update()
	{
		if(actor.current == null)
		{
			if(listener.Positive)
			{
				directionParameter.direction = listener.Direction;
				// The direction is stored uncapped; the throw action limits it to magnitude 3 when
				// it launches the bone.
				actor.GetAction<BoneRiccoleThrowAction>().target = listener.Direction;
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
					// A direction of (1,0,0) becomes a jump target of (1.5,0,0).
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
public class BoneRiccoleThrowAction : MonoBehaviour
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
		GameObject bone = (GameObject)Instantiate(Resources.Load("General/Charactors/Enemies/Riccoles/BoneRiccole/RiccoleBone"));
		bone.transform.position = transform.position;
		// VelocityChange adds the capped vector straight to the bone's velocity, ignoring mass. A
		// target of (6,0,8), length 10, launches at (1.8,0,2.4).
		bone.rigidbody.AddForce(Vector3.ClampMagnitude(target, 3f), ForceMode.VelocityChange);
	}
	void OnDeactivate()
	{
		viewParameter.view = null;
	}
}
public class BoneRiccoleView : MonoBehaviour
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
		// Die and Damage share column 2. Any other view, including null, "Charge" and "Throw",
		// falls to column 0.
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
public class RiccoleBoneLogic : MonoBehaviour
{
	float timer;
	float explodeTimer;
	bool explodable;
	bool exploding;
	AttackListener attackListener;
	DamageEmitter damageEmitter;
	public AudioClip BombExplode;
	void OnTriggerEnter(Collider collider)
	{
		// Contacts in the first second are ignored, so the bone is not removed by what it overlaps
		// at its spawn point.
		if(timer > 1f)
		{
			Destroy(gameObject);
		}
	}
	void Awake()
	{
		ShadowCaster.Attach(gameObject);
		collider.isTrigger = true;
		// GetComponent does not add a component, so the prefab must already carry AttackListener
		// and DamageEmitter.
		attackListener = gameObject.GetComponent<AttackListener>();
		damageEmitter = gameObject.GetComponent<DamageEmitter>();
	}
	void Update()
	{
		timer += Time.deltaTime;
		// Taking any damage, or living past 3 seconds, removes the bone.
		if(attackListener.damage > 0)
		{
			Destroy(gameObject);
		}
		if(timer > 3)
		{
			Destroy(gameObject);
		}
	}
}
