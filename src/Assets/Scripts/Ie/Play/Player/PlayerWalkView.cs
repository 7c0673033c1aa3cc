/*
 * Walk sprite animation that loops 4 columns on the row given by FollowDirection, faster at higher
 * speed. It is visible only while FollowState receives "Walk". Each column step while visible
 * spawns a DustPrefab copy one local y-scale below the object.
 */
using UnityEngine;

public class PlayerWalkView : MonoBehaviour {
	
	public GameObject DustPrefab;

	private TextureCell cell;
	
	private int tick = 0;

	private float timer;

	private int mDirection;

	private float mSpeed;
	
	void Start()
	{
		cell = gameObject.GetComponent<TextureCell>();
	}
	
	// Update is called once per frame
	void Update()
	{
		timer += Time.deltaTime;
		// The interval blends from 0.25 s at speed 0 to 0.15 s at speed 5. Speed 2.5 gives 0.075 +
		// 0.125 = 0.2 s.
		if (timer > 0.15f * mSpeed / 5 + 0.25f * (1 - mSpeed / 5))
		{
			timer = 0;
			tick++;
			if (tick > 3)
			{
				tick = 0;
			}
			if (renderer.enabled)
			{
				GameObject dust = (GameObject)Instantiate(DustPrefab);
				Vector3 position = transform.position;
				position.y -= transform.localScale.y;
				dust.transform.position = position;
			}
		}

		cell.horizontalIndex = tick;
		cell.verticalIndex = mDirection;
	}

	void FollowState(string state)
	{
		renderer.enabled = state == "Walk";
	}

	void FollowDirection(int direction)
	{
		mDirection = direction;
	}
	
	void FollowSpeed(float speed)
	{
		mSpeed = speed;
	}
}
