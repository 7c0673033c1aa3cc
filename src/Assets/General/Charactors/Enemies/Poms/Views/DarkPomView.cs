/*
 * Picks the dark pom's sprite cell from the parent object's direction and view state: the quadrant
 * gives the row, and the view gives a fixed column.
 */
using UnityEngine;


public class DarkPomView : MonoBehaviour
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
    
    void Update ()
    {
        // The quadrant is shifted down by one, so quadrant 1 selects row 0.
        cell.verticalIndex = directionParameter.quadrant - 1;

        switch (viewParameter.view)
        {
            case "Die":
                cell.horizontalIndex = 2;
                break;

            case "Damage":
                cell.horizontalIndex = 2;
                break;

            case "Attack":
                cell.horizontalIndex = 3;
                break;

            case "Charge":
                cell.horizontalIndex = 1;
                break;
            
            // Null or unknown views, such as idle, show column 0.
            default:
                cell.horizontalIndex = 0;
                break;
        }

        timer += Time.deltaTime;
    }
}
