/*
 * Shows a ring whose frame tracks the player's life, easing toward the actual value at 1.5 per
 * second and hiding the ring three seconds after it stops moving.
 */
using UnityEngine;

public class IoLifeRingLogic : MonoBehaviour {

	private TextureCell textureCell;

	private float life;

	private float afterEffect = 3;

	private float timer = 5;

	private void Reflect()
	{
		// Maps life to frames 0–63, e.g. life 5 of MaxLife 10 gives floor(31.5) = 31.
		textureCell.index = Mathf.FloorToInt(life / StrageSingleton.CurrentMainPlay.MaxLife * 63);
	}

	// Use this for initialization
	private void Awake()
	{
		textureCell = TextureCell.Attach(gameObject);
		Reflect();
	}
	
	// Use this for initialization
	private void Start()
	{
		life = StrageSingleton.CurrentMainPlay.Life;
		Reflect();
	}
	
	// Update is called once per frame
	private void Update()
	{
		if (Mathf.Abs(StrageSingleton.CurrentMainPlay.Life - life) > 0.0001)
		{
			life += Mathf.Clamp(StrageSingleton.CurrentMainPlay.Life - life, -1.5f * Time.deltaTime, 1.5f * Time.deltaTime);
			Reflect();
			timer = afterEffect;
		}
		renderer.enabled = false;
		if (timer > 0)
		{
			timer -= Time.deltaTime;
			renderer.enabled = true;
		}
	}
}
