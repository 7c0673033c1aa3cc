/*
 * Animates a bomb sprite. While idle it alternates between two rows. After a FollowState Explode
 * message it steps through a 14-frame explosion sheet at 14 frames per second.
 */
using UnityEngine;

public class RiccoleBombView : MonoBehaviour
{
	float timer;
	
	float explodeTimer;
	
	TextureCell cell;
	
	bool exploding;
	
	void Awake()
	{
		cell = gameObject.GetComponent<TextureCell>();
	}
	
	void Update()
	{
		if(exploding)
		{
			explodeTimer += Time.deltaTime;
			int animFrame = (int)Mathf.Floor(explodeTimer * 14.0f);
			if (animFrame > 13)
			{
				animFrame = 13;
			}
			// Frames run four per row: frame 7 at 0.5 s gives row 1, column 3; the held last frame
			// 13 gives row 3, column 1.
			cell.verticalIndex = (int)Mathf.Floor(animFrame / 4.0f);
			cell.horizontalIndex = animFrame % 4;
		}
		else
		{
			timer += Time.deltaTime;
			
			cell.horizontalIndex = 3;
			
			// The idle row switches between 3 and 2 every four seconds.
			if((int)Mathf.Floor(timer / 4.0f) % 2 == 0)
			{
				cell.verticalIndex = 3;
			}
			else
			{
				cell.verticalIndex = 2;
			}
		}
	}
	
	void FollowState(string state)
	{
		switch(state)
		{
			case "Explode":
				exploding = true;
				break;
		}
	}
}
