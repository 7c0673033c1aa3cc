/*
 * Each frame, picks the sprite cell from parameters on the parent object: the row from the facing
 * quadrant and the column from the view name.
 */
using UnityEngine;
using System.Collections.Generic;

public class DarkWildaView : MonoBehaviour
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
	
	static Dictionary<string, int> viewIndices = new Dictionary<string, int>()
	{
		{"Default", 0},
		{"Die", 2},
		{"Damage", 2},
		{"Launch", 1}
	};
	
	void Update()
	{
		// Quadrant is shifted down by one, so quadrant 1 selects row 0.
		cell.verticalIndex = directionParameter.quadrant - 1;
		
		// Launch uses column 1, Die and Damage share column 2, and a null or any other view uses
		// column 0.
		switch(viewParameter.view)
		{
			case "Die":
			cell.horizontalIndex = 2;
			break;
		case "Damage":
			cell.horizontalIndex = 2;
			break;
		case "Launch":
			cell.horizontalIndex = 1;
			break;
		default:
			cell.horizontalIndex = 0;
			break;
		}

		timer += Time.deltaTime;
	}
}
