/*
 * Runs a boss attack as a small state machine. OnActivate registers four callbacks with a new
 * Switcher and enters Action0. Each callback reacts to Activate, Update and Deactivate and picks
 * the next state from the value t it is given. Action0 runs once and hands over to Action2, which
 * keeps hopping the boss to random points and sometimes branches to Action1 or Action3; both of
 * those return to Action2. OnDeactivate undoes the shared visible changes.
 */
using UnityEngine;
using System;

public class NaoAttackAction1 : MonoBehaviour
{
    private AllyListener allyListener;
    private AttackListener attackListener;
    private ViewParameter viewParameter;
    private bool attack;
    private float timer;
    private GameObject child;
    private GUITextureEx tex;
    private Switcher switcher;
    private Decision Condition = Decision.RequestOnce;

    private void Awake()
    {
        allyListener = AllyListener.Attach(gameObject);
        attackListener = AttackListener.Attach(gameObject);
        viewParameter = ViewParameter.Attach(gameObject);
        // The child is looked up by name once and starts hidden. Only Action1 shows it, and both
        // Action1's exit and OnDeactivate hide it again.
        child = transform.FindChild("NaoBarrierView").gameObject;
        child.SetActiveRecursively(false);
        // The overlay texture is built once here and kept disabled. Action3 is the only state that
        // shows it.
        tex = GUITextureEx.CreateGUITexture(gameObject, Resources.Load("General/Charactors/Bosses/Nao/res/Materials/Textures/NaoTexture1") as Texture,
                                           new Vector2(0.5f, 0.6f), 1f, new Rect(0, 0, 1f, 1), 1f);
        tex.enabled = false;
    }

    private void OnActivate()
    {
        System.GC.Collect();
        // A Switcher is added on each activation and paired with the Destroy in OnDeactivate.
        switcher = gameObject.AddComponent<Switcher>();
        switcher.Add("Action0", Action0);
        switcher.Add("Action1", Action1);
        switcher.Add("Action2", Action2);
        switcher.Add("Action3", Action3);
        switcher.Switch("Action0");
    }

    private void Action0( SwitcherEvent e, float t )
    {
        switch ( e )
        {
        case SwitcherEvent.Activate:
            viewParameter.view = "Attack3";
            break;

        case SwitcherEvent.Update:
            if ( t > 1.8f )
                switcher.Switch( "Action2" );
            break;

        case SwitcherEvent.Deactivate:
            // Leaving this state raises a warp effect at the current position. Action1 and Action2
            // do the same, while Action3 raises a screen-space warp instead.
            BlackWarpLogic.Raise(transform.position);
            break;
        }
    }

    private void Action1( SwitcherEvent e, float t )
    {
        switch ( e )
        {
        case SwitcherEvent.Activate:
            child.SetActiveRecursively ( false );
            attackListener.enabled = true;
            var angle = UnityEngine.Random.Range( 0, Mathf.PI * 2f );
            // Makes a small hop: half a unit along a random horizontal direction plus 0.2 up,
            // added to the ally direction. For example, angle 0 gives (0.5, 0.2, 0).
            var dir = 0.5f*new Vector3(Mathf.Cos(angle),0.0f,Mathf.Sin(angle)) + Vector3.up*0.2f;
            rigidbody.MovePosition( transform.position + allyListener.Direction + dir );
            viewParameter.view = "Stop";
            break;

        case SwitcherEvent.Update:
            // While t is between 0.4 and 0.6, the Attack1 view is shown with the attack listener
            // off and the child visible. These values are set again on every update in that
            // window.
            if ( t > 0.4f )
            {
                viewParameter.view = "Attack1";
                attackListener.enabled = false;
                child.SetActiveRecursively ( true );
            }
            if ( t > 0.6f )
                switcher.Switch( "Action2" );
            break;

        // Turns the listener back on and hides the child so the state never exits in its attack
        // setup.
        case SwitcherEvent.Deactivate:
            attackListener.enabled = true;
            child.SetActiveRecursively ( false );
            BlackWarpLogic.Raise(transform.position);
            break;
        }
    }

    private void Action2( SwitcherEvent e, float t )
    {
        switch ( e )
        {
        case SwitcherEvent.Activate:
            var angle = UnityEngine.Random.Range( 0, Mathf.PI * 2f );
            var speed = UnityEngine.Random.Range( 2.5f, 3f );
            // Makes a larger hop of 2.5 to 3 units horizontally. Angle 0 with speed 3 gives (3,
            // 0.2, 0), plus the ally direction.
            var dir = speed*new Vector3(Mathf.Cos(angle),0.0f,Mathf.Sin(angle)) + Vector3.up*0.2f;
            rigidbody.MovePosition( transform.position + allyListener.Direction + dir );
            // Integer Random.Range excludes its maximum, so the view is one of Play1 to Play6.
            viewParameter.view = "Play" + UnityEngine.Random.Range( 1, 7 );
            break;

        case SwitcherEvent.Update:
            if ( t > 0.6f )
            {
                // rand is 1 to 9. A 9 (one chance in nine) goes to Action1, an 8 (one in nine)
                // goes to Action3, and the other seven values pick Action2 again.
                var rand = UnityEngine.Random.Range( 1, 10 );
                if ( rand == 9 )
                    switcher.Switch( "Action1" );
                else if ( rand == 8 )
                    switcher.Switch( "Action3" );
                else
                    switcher.Switch( "Action2" );
            }
            break;

        case SwitcherEvent.Deactivate:
            BlackWarpLogic.Raise(transform.position);
            break;
        }
    }

    private void Action3( SwitcherEvent e, float t )
    {
        switch ( e )
        {
        case SwitcherEvent.Activate:
            // Jumps to the fixed point (-24, 1, -24) while the overlay is shown.
            rigidbody.MovePosition( new Vector3(-24f, 1f, -24f) );
            tex.enabled = true;
            break;

        case SwitcherEvent.Update:
            if ( t > 0.6f )
                switcher.Switch( "Action2" );
            break;

        case SwitcherEvent.Deactivate:
            tex.enabled = false;
            GUIWarpLogic.Raise(new Vector2(0.5f, 0.5f));
            break;
        }
    }

    private void FixedUpdate()
    {
    }

    private void OnDeactivate()
    {
        // Resets the child, listener and view in case deactivation comes mid-state, then removes
        // the Switcher from OnActivate.
        child.SetActiveRecursively ( false );
        attackListener.enabled = true;
        viewParameter.view = null;
        Destroy( switcher );
    }
}
