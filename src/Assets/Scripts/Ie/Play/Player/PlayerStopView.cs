/*
 * Stop sprite animation that loops 4 columns every 0.2 s, on the row given by FollowDirection. It
 * is visible only while FollowState receives "Stop". TextureCell must already be on the object
 * when Start runs.
 */
using UnityEngine;

public class PlayerStopView : MonoBehaviour {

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
		if (timer > 0.2f)
		{
			timer = 0;
			tick++;
			// Columns cycle 0, 1, 2, 3 and back to 0.
			if (tick > 3)
			{
				tick = 0;
			}
		}
		
		cell.horizontalIndex = tick;
		cell.verticalIndex = mDirection;
	}
	
	void FollowState(string state)
	{
		renderer.enabled = state == "Stop";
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
