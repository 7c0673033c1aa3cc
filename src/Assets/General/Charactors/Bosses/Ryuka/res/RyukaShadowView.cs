/*
 * Chooses the shadow boss's sprite frame and material each frame from the direction and view state
 * held on the parent object.
 */
using UnityEngine;


public class RyukaShadowView : MonoBehaviour
{   
    DirectionParameter directionParameter;
    ViewParameter viewParameter; 
    TextureCell cell;
    float timer;

    /* Unity Methods */

    void Start()
    {
        cell = TextureCell.Attach(gameObject);
        // The direction and view components are read from the parent, so this renderer must sit on
        // a child of the boss object.
        directionParameter = DirectionParameter.Attach(transform.parent.gameObject);
        viewParameter = ViewParameter.Attach(transform.parent.gameObject);
    }
    
    void Update ()
    {
        // The facing quarter selects the sprite row.
        cell.verticalIndex = directionParameter.quarter;

        switch (viewParameter.view)
        {
            case "Die":
                cell.horizontalIndex = 1;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/RyukaShadow/res/RyukaShadowActionMaterial");
                break;

            case "Damage":
                cell.horizontalIndex = 1;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/RyukaShadow/res/RyukaShadowActionMaterial");
                break;

            case "Attack":
                cell.horizontalIndex = 0;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/RyukaShadow/res/RyukaShadowActionMaterial");
                break;

            case "Fall":
                cell.horizontalIndex = 3;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/RyukaShadow/res/RyukaShadowActionMaterial");
                break;

            case "Jump":
                cell.horizontalIndex = 3;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/RyukaShadow/res/RyukaShadowActionMaterial");
                break;

            case "Walk":
                // Walk cycles through four frames, one every 0.2 s. At timer 0.9, 0.9/0.2 gives 4,
                // and 4 % 4 wraps back to frame 0.
                cell.horizontalIndex = (int)(timer / 0.2f) % 4;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/RyukaShadow/res/RyukaShadowWalkMaterial");
                break;
            
            // Any other view, including null when no action is running, uses the same four-frame
            // cycle with the standing material.
            default:
                cell.horizontalIndex = (int)(timer / 0.2f) % 4;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/RyukaShadow/res/RyukaShadowStopMaterial");
                break;
        }

        // The timer is never reset, so the cycle phase carries over between states.
        timer += Time.deltaTime;
    }
}
