/*
 * Picks the sprite-sheet cell and material that this child object shows, from the parent's view
 * name and facing quarter. A timer restarts whenever the view name changes, so animated views
 * begin at their first frame. Each case sets the column, and the Play cases also set the row,
 * replacing the facing quarter set at the top of Update.
 */
using UnityEngine;

public class NaoView : MonoBehaviour
{
    private DirectionParameter directionParameter;
    private ViewParameter viewParameter;
    private TextureCell cell;

    private float timer;
    private string preView;

    /// <summary>
    /// Components are fetched in Start, which Unity runs before this object's first Update.
    /// </summary>
    private void Start()
    {
        cell = TextureCell.Attach(gameObject);

        // Direction and view come from the parent, so this must sit on a child of the animated
        // object.
        directionParameter = DirectionParameter.Attach(transform.parent.gameObject);
        viewParameter = ViewParameter.Attach(transform.parent.gameObject);
    }

    private void Update()
    {
        cell.verticalIndex = directionParameter.quarter;

        // Names are compared by string value. A change between null and a name also counts, so
        // returning to the default view restarts its loop.
        if (preView != viewParameter.view)
        {
            timer = 0;
            preView = viewParameter.view;
        }

        switch (viewParameter.view)
        {
            case "Die":
                cell.horizontalIndex = 0;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Nao/res/Materials/NaoActionMaterial");
                break;
            case "Damage":
                cell.horizontalIndex = 0;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Nao/res/Materials/NaoActionMaterial");
                break;
            case "Attack1":
                cell.horizontalIndex = 2;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Nao/res/Materials/NaoActionMaterial");
                break;
            case "Attack2":
                // cell.index addresses the sheet as a flat index with 0.3 s frames. At timer 1.0
                // this gives (int)(3.33 % 8) = 3, and the clamp keeps the result within the first
                // eight cells.
                cell.index = Mathf.Clamp((int)(timer / 0.3f % 8), 0, 7);
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Nao/res/Materials/NaoAttackMaterial");
                break;
            case "Attack3":
                // Uses the same cycle shifted by 8, giving cells 8 to 15. At timer 2.5, (int)(8.33
                // % 8) = 0 gives cell 8.
                cell.index = Mathf.Clamp((int)(timer / 0.3f % 8) + 8, 8, 15);
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Nao/res/Materials/NaoAttackMaterial");
                break;
            case "Attack4":
                cell.horizontalIndex = 3;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Nao/res/Materials/NaoActionMaterial");
                break;
            case "Fall":
                cell.horizontalIndex = 1;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Nao/res/Materials/NaoActionMaterial");
                break;
            case "Walk":
                // Plays four frames of 0.2 s each. At timer 0.5, (int)2.5 % 4 = 2.
                cell.horizontalIndex = (int)(timer / 0.2f) % 4;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Nao/res/Materials/NaoWalkMaterial");
                break;
            case "Play1":
                // The Play cases fix the row themselves for this frame instead of using the facing
                // quarter.
                cell.verticalIndex = 0;
                cell.horizontalIndex = (int)(timer / 0.2f) % 4;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Nao/res/Materials/NaoWarpMaterial");
                break;
            case "Play2":
                cell.verticalIndex = 1;
                // Two-frame loops use columns 0 and 1 here, and columns 2 and 3 in Play3 and
                // Play6.
                cell.horizontalIndex = (int)(timer / 0.2f) % 2;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Nao/res/Materials/NaoWarpMaterial");
                break;
            case "Play3":
                cell.verticalIndex = 1;
                cell.horizontalIndex = (int)(timer / 0.2f) % 2 + 2;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Nao/res/Materials/NaoWarpMaterial");
                break;
            case "Play4":
                cell.verticalIndex = 2;
                cell.horizontalIndex = 0;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Nao/res/Materials/NaoWarpMaterial");
                break;
            case "Play5":
                cell.verticalIndex = 2;
                cell.horizontalIndex = 1;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Nao/res/Materials/NaoWarpMaterial");
                break;
            case "Play6":
                cell.verticalIndex = 2;
                cell.horizontalIndex = (int)(timer / 0.2f) % 2 + 2;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Nao/res/Materials/NaoWarpMaterial");
                break;
            case "Play7":
                cell.verticalIndex = 3;
                cell.horizontalIndex = (int)(timer / 0.2f) % 4;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Nao/res/Materials/NaoWarpMaterial");
                break;
            // Any other view name, including null, shows the stop material with a four-frame loop.
            default:
                cell.horizontalIndex = (int)(timer / 0.2f) % 4;
                renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Nao/res/Materials/NaoStopMaterial");
                break;
        }

        // The timer is advanced after it is used, so the first frame after a view change shows
        // frame 0.
        timer += Time.deltaTime;
    }
}
