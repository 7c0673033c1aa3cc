/*
 * Shows one fixed cell of a 4-by-4 sprite sheet using the action material. The row follows the
 * parent's facing quarter and the column is always 3.
 */
using UnityEngine;

public class BossCopyView : MonoBehaviour
{
    private DirectionParameter directionParameter;
    private ViewParameter viewParameter;
    private TextureCell cell;

    private float timer;
    private string preView;

    private void Awake()
    {
        cell = TextureCell.Attach(gameObject);
        cell.verticalCount = 4;
        cell.horizontalCount = 4;

        // Direction and view are read from the parent object, so this component only works on a
        // child of the object whose facing it shows.
        directionParameter = DirectionParameter.Attach(transform.parent.gameObject);
        viewParameter = ViewParameter.Attach(transform.parent.gameObject);
    }

    private void Update()
    {
        cell.verticalIndex = directionParameter.quarter;

        cell.horizontalIndex = 3;

        // The material is loaded by path again on every frame.
        renderer.sharedMaterial = (Material)Resources.Load("General/Charactors/Bosses/Nao/res/Materials/NaoActionMaterial");

        timer += Time.deltaTime;
    }
}
