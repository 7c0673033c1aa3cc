/*
 * Picks the player sprite's frame and material each frame from the parent's view name, facing
 * quarter and current life ratio. A timer restarts whenever a new non-null view appears and drives
 * that view's frame animation. Start must attach the parameter components on the parent before
 * Update reads them.
 */
using UnityEngine;

public class IoView : MonoBehaviour {
	
	private DirectionParameter directionParameter;

	private LifeParameter lifeParameter;

	private ViewParameter viewParameter;

	private TextureCell cell;

	private float timer;

	private string preView;

	private void Start()
	{
		cell = TextureCell.Attach(gameObject);
		directionParameter = DirectionParameter.Attach(transform.parent.gameObject);
		lifeParameter = LifeParameter.Attach(transform.parent.gameObject);
		viewParameter = ViewParameter.Attach(transform.parent.gameObject);
	}
	
	// Update is called once per frame
	private void Update()
	{
		cell.verticalIndex = directionParameter.quarter;

		// The sprite gets darker and more transparent as life drops: at half life the tint is 0.5
		// grey with alpha 0.9.
		float s = StrageSingleton.CurrentMainPlay.Life / StrageSingleton.CurrentMainPlay.MaxLife;
		cell.color = new Color(s, s, s, Mathf.Lerp(0.8f, 1, s));
		// A null view leaves timer and preView unchanged and falls through to the default idle
		// frames.
		if (viewParameter.view != null && preView != viewParameter.view)
		{
			timer = 0;
			preView = viewParameter.view;
		}
		switch (viewParameter.view)
		{
		case "Die":
			cell.horizontalIndex = 1;
			renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Players/Io/res/Materials/IoActionMaterial");
			break;
		case "Damage":
			cell.horizontalIndex = 0;
			renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Players/Io/res/Materials/IoActionMaterial");
			break;
		case "Release":
			// Plays the Catch frames backwards: frame 3 at timer 0, down to frame 0 from 0.15
			// seconds on.
			cell.horizontalIndex = 3 - Mathf.Min((int)(timer / 0.05f), 3);
			renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Players/Io/res/Materials/IoCatchMaterial");
			break;
		case "Catch":
			// Advances one frame every 0.05 seconds and holds at 3, e.g. timer 0.12 gives frame 2.
			cell.horizontalIndex = Mathf.Min((int)(timer / 0.05f), 3);
			renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Players/Io/res/Materials/IoCatchMaterial");
			break;
		case "Attack":
			// Alternates between frames 2 and 3 every 0.2 seconds.
			cell.horizontalIndex = (int)(timer / 0.2f) % 2 + 2;
			renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Players/Io/res/Materials/IoActionMaterial");
			break;
		case "BringJump":
			cell.horizontalIndex = 3;
			renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Players/Io/res/Materials/IoFallMaterial");
			break;
		case "BringFall":
			cell.horizontalIndex = 2;
			renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Players/Io/res/Materials/IoFallMaterial");
			break;
        case "BringWalk":
            // Looping four-frame cycle at 0.2 seconds a frame, e.g. timer 0.9 gives 4 % 4 = 0.
            cell.horizontalIndex = (int)(timer / 0.2f) % 4;
            renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Players/Io/res/Materials/IoBringWalkMaterial");
            break;
        case "BringStop":
            cell.horizontalIndex = (int)(timer / 0.2f) % 4;
            renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Players/Io/res/Materials/IoBringStopMaterial");
            break;
		case "Swim":
			cell.horizontalIndex = (int)(timer / 0.2f) % 4;
			renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Players/Io/res/Materials/IoSwimMaterial");
			break;
		case "Jump":
			cell.horizontalIndex = 1;
			renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Players/Io/res/Materials/IoFallMaterial");
			break;
		case "Fall":
			cell.horizontalIndex = 0;
			renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Players/Io/res/Materials/IoFallMaterial");
			break;
        case "Walk":
            cell.horizontalIndex = (int)(timer / 0.2f) % 4;
            renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Players/Io/res/Materials/IoWalkMaterial");
            break;
        default:
            cell.horizontalIndex = (int)(timer / 0.2f) % 4;
            renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Players/Io/res/Materials/IoStopMaterial");
            break;
		}

        // Added after the switch so a freshly reset view shows its first frame on this update.
        timer += Time.deltaTime;
    }
}
