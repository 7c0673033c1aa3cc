/*
 * Reacts to a hit: Condition asks to occupy while the attack listener reports positive damage, and
 * OnActivate subtracts that damage from life and starts the Damage view, sound and camera shake.
 * Update disables the component once its timer passes one second.
 */
using UnityEngine;


public class EnemyDamageAction : MonoBehaviour
{
	private LifeParameter lifeParameter;
	private AttackListener attackListener;
	private ViewParameter viewParameter;

	private float timer;

	private Vector3 attackDirection = Vector3.zero;

	private Decision Condition()
	{
		if (attackListener.damage > 0)
		{
			return Decision.Occupy;
		}
		else
		{
			return Decision.Idle;
		}
	}

	private void Awake()
	{
		lifeParameter = LifeParameter.Attach(gameObject);
		attackListener = AttackListener.Attach(gameObject);
		viewParameter = ViewParameter.Attach(gameObject);
	}

	private void OnActivate()
	{
		attackDirection = attackListener.direction;
		lifeParameter.life -= attackListener.damage;
		viewParameter.view = "Damage";
		SoundSingleton.PlayAsync("General/res/Audio/SE/Damage", transform.position);
		CameraSingleton.Shake();
		timer = 0.0f;
	}

	private void Update()
	{
		if (timer > 1.0f)
		{
			enabled = false;
		}
		timer += Time.deltaTime;
	}

	private void OnDeactivate()
	{
		viewParameter.view = null;
	}

	private void FixedUpdate()
	{
		if (this.enabled && attackDirection != Vector3.zero)
		{
			// Pushes opposite to the stored hit direction with a force of 270, then clears it so
			// the knockback is applied only once per hit.
			rigidbody.AddForce(Vector3.Normalize(attackDirection) * -270);
			attackDirection = Vector3.zero;
		}
	}
}
