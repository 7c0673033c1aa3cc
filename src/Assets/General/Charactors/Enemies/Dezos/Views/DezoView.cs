/*
 * Picks sprite-sheet cells for the object's TextureCell from state names received through
 * FollowState, which logic components broadcast. FollowState resets the frame timer only when the
 * name changes, so repeated broadcasts every frame do not restart animations. Update advances the
 * timer first, then for "Move" loops four columns of row 0, and for "Appear" or "Disappear" walks
 * a 28-step table at 0.08 s per step. Any other state leaves the cell unchanged.
 */
using UnityEngine;


public class DezoView : MonoBehaviour
{
    /// <summary>
    /// Length of one animation frame in seconds, shared by the move cycle and the appear and
    /// disappear table.
    /// </summary>
    const float APPEAR_SPEED = 0.08f;
    

    TextureCell cell;
    float mTimer;
    string mState = string.Empty;


    /* Unity Methods */

    void Start()
    {
        // Reads an existing TextureCell rather than attaching one, so a TextureCell must already
        // be on the same object.
        cell = gameObject.GetComponent<TextureCell>();
    }

    void Update ()
    {
        mTimer += Time.deltaTime;
        
        if (mState == "Move")
        {
            cell.verticalIndex = 0; 
        
            // At 0.25 s the column is 3; once the timer reaches 0.32 it resets to 0, and that
            // frame keeps the previous column.
            if (mTimer < APPEAR_SPEED) cell.horizontalIndex = 0;
            else if (mTimer < 2 * APPEAR_SPEED) cell.horizontalIndex = 1;
            else if (mTimer < 3 * APPEAR_SPEED) cell.horizontalIndex = 2;
            else if (mTimer < 4 * APPEAR_SPEED) cell.horizontalIndex = 3;
            else mTimer = 0;
        }
        
        if (mState == "Appear" || mState == "Disappear")
        {
            // Time into the disappear sequence that selects the step.
            float state = mTimer;

            // Appear plays the same table in reverse: at mTimer 0.1, state = 2.24 − 0.1 = 2.14,
            // which is below 27 × 0.08 and gives row 3, column 2.
            if (mState == "Appear")
                state = 28 * APPEAR_SPEED - mTimer;

            // Step 1 is row 0 column 2, steps 2–8 run row 1 columns 0→3→0, steps 9–12 row 2
            // columns 0–3, and steps 13–28 repeat row 3 columns 0–3 four times. Past 2.24 s no
            // branch matches in Disappear, so row 3 column 3 stays; in Appear state goes negative
            // and row 0 column 2 stays.
            if (state < APPEAR_SPEED)
                { cell.verticalIndex = 0; cell.horizontalIndex = 2; }
                
            else if (state < 2 * APPEAR_SPEED)
                { cell.verticalIndex = 1; cell.horizontalIndex = 0; }

            else if (state < 3 * APPEAR_SPEED)
                { cell.verticalIndex = 1; cell.horizontalIndex = 1; }
                
            else if (state < 4 * APPEAR_SPEED)
                { cell.verticalIndex = 1; cell.horizontalIndex = 2; }

            else if (state < 5 * APPEAR_SPEED)
                { cell.verticalIndex = 1; cell.horizontalIndex = 3; }

            else if (state < 6 * APPEAR_SPEED)
                { cell.verticalIndex = 1; cell.horizontalIndex = 2; }
                
            else if (state < 7 * APPEAR_SPEED)
                { cell.verticalIndex = 1; cell.horizontalIndex = 1; }
                
            else if (state < 8 * APPEAR_SPEED)
                { cell.verticalIndex = 1; cell.horizontalIndex = 0; }


            else if (state < 9 * APPEAR_SPEED)
                { cell.verticalIndex = 2; cell.horizontalIndex = 0; }

            else if (state < 10 * APPEAR_SPEED)
                { cell.verticalIndex = 2; cell.horizontalIndex = 1; } 
                
            else if (state < 11 * APPEAR_SPEED)
                { cell.verticalIndex = 2; cell.horizontalIndex = 2; }

            else if (state < 12 * APPEAR_SPEED)
                { cell.verticalIndex = 2; cell.horizontalIndex = 3; }
                
            else if (state < 13 * APPEAR_SPEED)
                { cell.verticalIndex = 3; cell.horizontalIndex = 0; }
                
            else if (state < 14 * APPEAR_SPEED)
                { cell.verticalIndex = 3; cell.horizontalIndex = 1; }
                
            else if (state < 15 * APPEAR_SPEED)
                { cell.verticalIndex = 3; cell.horizontalIndex = 2; }
                
            else if (state < 16 * APPEAR_SPEED)
                { cell.verticalIndex = 3; cell.horizontalIndex = 3; }
                
            else if (state < 17 * APPEAR_SPEED)
                { cell.verticalIndex = 3; cell.horizontalIndex = 0; }

            else if (state < 18 * APPEAR_SPEED)
                { cell.verticalIndex = 3; cell.horizontalIndex = 1; }
                
            else if (state < 19 * APPEAR_SPEED)
                { cell.verticalIndex = 3; cell.horizontalIndex = 2; }
                
            else if (state < 20 * APPEAR_SPEED)
                { cell.verticalIndex = 3; cell.horizontalIndex = 3; }
                
            else if (state < 21 * APPEAR_SPEED)
                { cell.verticalIndex = 3; cell.horizontalIndex = 0; }

            else if (state < 22 * APPEAR_SPEED)
                { cell.verticalIndex = 3; cell.horizontalIndex = 1; }
            
            else if (state < 23 * APPEAR_SPEED)
                { cell.verticalIndex = 3; cell.horizontalIndex = 2; }

            else if (state < 24 * APPEAR_SPEED)
                { cell.verticalIndex = 3; cell.horizontalIndex = 3; }

            else if (state < 25 * APPEAR_SPEED)
                { cell.verticalIndex = 3; cell.horizontalIndex = 0; }

            else if (state < 26 * APPEAR_SPEED)
                { cell.verticalIndex = 3; cell.horizontalIndex = 1; }
                
            else if (state < 27 * APPEAR_SPEED)
                { cell.verticalIndex = 3; cell.horizontalIndex = 2; }
                
            else if (state < 28 * APPEAR_SPEED)
                { cell.verticalIndex = 3; cell.horizontalIndex = 3; }
        }
    }

    /// <summary>
    /// Called by broadcast each frame; resetting only on a change keeps running animations
    /// continuous.
    /// </summary>
    void FollowState(string state)
    {
        if (mState != state)
        {
            mTimer = 0;

            mState = state;
        }
    }
}
