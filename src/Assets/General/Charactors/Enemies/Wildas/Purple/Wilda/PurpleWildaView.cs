/*
 * Picks the sprite cell for a Purple Wilda from its parent's state. The row follows the parent's
 * direction quadrant and the column follows the parent's view string, so this component must sit
 * on a child of the object that holds those parameters.
 */
using UnityEngine;
using System.Collections.Generic;


public class PurpleWildaView : MonoBehaviour
{
	private DirectionParameter directionParameter;
	private ViewParameter viewParameter;
	private TextureCell cell;

	private float timer;
	private static Dictionary<string, int> stateIndex = new Dictionary<string, int>()
	{
		{"Idle", 0},
        {"Launch", 1},
		{"Die", 2},
		{"Drown", 2},
		{"Damage", 2},
	};

	private void Start()
	{
		cell = TextureCell.Attach(gameObject);
		directionParameter = DirectionParameter.Attach(transform.parent.gameObject);
		viewParameter = ViewParameter.Attach(transform.parent.gameObject);
	}
	
	private void Update()
	{
		// Quadrants map to zero-based rows, so quadrant 3 selects row 2.
		cell.verticalIndex = directionParameter.quadrant - 1;

		switch (viewParameter.view)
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
            // Any other view, including null after an action ends and Drown, shows column 0.
            default:
                cell.horizontalIndex = 0;
				break;
		}

		timer += Time.deltaTime;
	}
}
