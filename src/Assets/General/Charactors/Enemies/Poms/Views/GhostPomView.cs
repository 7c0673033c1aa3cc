/*
 * Draws the ghost pom like the dark pom, except that during Attack it fades out and back in over
 * its own timer.
 */
using UnityEngine;


public class GhostPomView : MonoBehaviour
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
        cell.verticalIndex = directionParameter.quadrant - 1;
        cell.color = Color.white;

        if (viewParameter.view == "Attack")
        {
            // Alpha is 4(t-0.5)^2, clamped: 1 at t=0, 0.25 at t=0.25, fully transparent at t=0.5,
            // and back to 1 at t=1, where it stays.
            cell.color = new Color(1, 1, 1, Mathf.Clamp01(4 * (timer - 0.5f) * (timer - 0.5f)));
            cell.horizontalIndex = 3;
            timer += Time.deltaTime;
        }
        else
        {
            cell.color = Color.white;

            switch (viewParameter.view)
            {
                case "Die":
                    cell.horizontalIndex = 2;
                    break;

                case "Damage":
                    cell.horizontalIndex = 2;
                    break;

                case "Charge":
                    cell.horizontalIndex = 1;
                    break;

                default:
                    cell.horizontalIndex = 0;
                    break;
            }

            // Resetting outside Attack makes each attack's fade start from fully visible.
            timer = 0;
        }
    }
}
