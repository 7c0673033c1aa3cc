/*
 * Raise creates an explosion at a point from the Explosion prefab, optionally adding attack and
 * damage emitters that each deal 1 damage. On waking, the instance picks ExplosionMaterial1 or
 * ExplosionMaterial2 at random (the integer Random.Range excludes 3) and adds a 4x4 TextureCell.
 * Start plays the sound at its position, and Update steps through the sheet and then destroys the
 * object.
 */
using UnityEngine;

public class ExplosionLogic : MonoBehaviour {

	private const float SPEED = 20;

	public static void Raise(Vector3 position, bool attackable = true, bool damagable = true)
	{
		GameObject prefab = (GameObject)Instantiate(Resources.Load("General/Commons/Effects/Explosion/Explosion"));
		prefab.transform.position = position;

		if (attackable)
		{
			AttackEmitter emitter = prefab.AddComponent<AttackEmitter>();
			emitter.damage = 1;
		}

		if (damagable)
		{
			DamageEmitter damageEmitter = prefab.AddComponent<DamageEmitter>();
			damageEmitter.damage = 1;
		}
	}

	private TextureCell cell;

	private float timer;

	private void Awake()
	{
        renderer.material = (Material)Resources.Load("General/Commons/Effects/Explosion/res/ExplosionMaterial" + UnityEngine.Random.Range(1, 3));
		cell = gameObject.AddComponent<TextureCell>();
		cell.verticalCount = 4;
		cell.horizontalCount = 4;
		cell.verticalIndex = 0;
		cell.horizontalIndex = 0;
	}

	private void Start()
	{
		SoundSingleton.PlayAsync("General/Commons/Effects/Explosion/res/ExplosionSound", transform.position);
	}

	private void Update()
	{
		timer += Time.deltaTime;

		// The frame number is timer*20. The row is frame/4 and the column is frame mod 4, so at
		// timer 0.3 the frame is 6, giving row 1 and column 2.
		cell.verticalIndex = (int)Mathf.Floor((timer * SPEED) / 4);
		cell.horizontalIndex = (int)Mathf.Floor((timer * SPEED) % 4);

		// Past frame 16, which is 0.8 s, all cells have been shown.
		if (timer * SPEED > 16)
		{
			Destroy(gameObject);
		}
	}
}
