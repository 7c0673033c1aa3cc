/*
 * Animates the boss sprite each frame by choosing a sheet material and a cell from the parent
 * object's view name and facing quarter. Start attaches a light caster and texture cell to this
 * object but reads the direction and view parameters from the parent, so the component must sit on
 * a child object. Update restarts its timer whenever the view name changes, then picks the cell
 * column, or for "Generate" the flat cell index, from elapsed time.
 */
using UnityEngine;


public class RyukaView : MonoBehaviour
{   
    DirectionParameter directionParameter;
    ViewParameter viewParameter; 
    TextureCell cell;
    float timer;
    string preView;

    /* Unity Methods */

    void Start()
    {
        LightCaster.Attach(this.gameObject);
        cell = TextureCell.Attach(this.gameObject);
        directionParameter = DirectionParameter.Attach(this.transform.parent.gameObject);
        viewParameter = ViewParameter.Attach(this.transform.parent.gameObject);
    }
    
    void Update ()
    {
        // The row follows the facing quarter every frame, whatever the view.
        cell.verticalIndex = directionParameter.quarter;

        // A null view leaves preView unchanged, so going from a view to null and back to the same
        // view does not restart its animation.
        if (viewParameter.view != null && preView != viewParameter.view)
        {
            timer = 0;
            preView = viewParameter.view;
        }

        switch (viewParameter.view)
        {
            case "Generate":
                // Four frames per second, held on the last of 16 cells: at timer 1.1 s, 1.1 / 0.25
                // = 4.4 gives cell 4; from 3.75 s on it stays at 15.
                cell.index = Mathf.Clamp((int)(timer / 0.25f), 0, 15);
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Ryuka/res/Materials/RyukaGenerateMaterial");
                break;

            case "Die":
                cell.horizontalIndex = 1;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Ryuka/res/Materials/RyukaActionMaterial");
                break;

            case "Damage":
                cell.horizontalIndex = 1;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Ryuka/res/Materials/RyukaActionMaterial");
                break;

            case "Attack":
                cell.horizontalIndex = 0;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Ryuka/res/Materials/RyukaActionMaterial");
                break;

            case "Fall":
                cell.horizontalIndex = 3;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Ryuka/res/Materials/RyukaActionMaterial");
                break;

            case "Jump":
                cell.horizontalIndex = 3;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Ryuka/res/Materials/RyukaActionMaterial");
                break;

            case "Walk":
                // Cycles four columns at 0.2 s each: timer 0.9 gives 4 % 4 = 0, back to the first
                // column.
                cell.horizontalIndex = (int)(timer / 0.2f) % 4;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Ryuka/res/Materials/RyukaWalkMaterial");
                break;
            
            // Any other name, including null, uses the standing material with the same four-column
            // cycle.
            default:
                cell.horizontalIndex = (int)(timer / 0.2f) % 4;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Ryuka/res/Materials/RyukaStopMaterial");
                break;
        }

        // The timer advances after the frame is chosen, so a new view shows its first frame at
        // time zero.
        timer += Time.deltaTime;
    }
}
