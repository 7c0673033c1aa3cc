/*
 * Plays a fixed boss sequence through a Switcher. Action0 holds the Attack3 view, and Action1
 * teleports the boss and shows a GUI texture. Action2 swaps that texture and adds a dirt overlay.
 * Action3 then orbits the boss with four barriers for the rest of the activation. OnActivate warps
 * the boss back to its Awake position and creates everything the states use. OnDeactivate destroys
 * all of it.
 */
using UnityEngine;
using System;

public class NaoAttackAction4 : MonoBehaviour
{
    private GameObject barrier1;
    private GameObject barrier2;
    private GameObject barrier3;
    private GameObject barrier4;
    private AllyListener    allyListener;
    private ViewParameter   viewParameter;
    private Switcher        switcher;
    private Vector3         origin;
    private GUITextureEx    guiTexture;
    private GUITextureEx    guiDurt;
    private Decision Condition = Decision.RequestOnce;

    private void Awake()
    {
        allyListener = AllyListener.Attach(gameObject);
        viewParameter = ViewParameter.Attach(gameObject);
        origin = transform.position;
    }

    private void OnActivate()
    {
        System.GC.Collect();
        WarpLogic.Raise(transform.position);
        transform.position = origin;
        rigidbody.velocity = Vector3.zero;
        // The ally goes to (0, 1, -8) on each activation, the same spot NaoAttackAction2 and
        // NaoAttackAction3 use.
        allyListener.AllyObject.transform.position = new Vector3(0f, 1f, -8f);
        // Both overlays are built per activation and start disabled. OnDeactivate destroys them,
        // so each run gets a fresh pair.
        guiTexture = GUITextureEx.CreateGUITexture(gameObject, Resources.Load("General/Charactors/Bosses/Nao/res/Materials/Textures/NaoTexture2") as Texture,
                                           new Vector2(0.5f, 0.6f), 1f, new Rect(0, 0, 1f, 1), 1f);
        guiTexture.enabled = false;
        guiDurt = GUITextureEx.CreateGUIMaterial( gameObject, Resources.Load("General/Charactors/Bosses/Nao/res/Materials/NaoDurtMaterial") as Material,
                                                 new Vector2(0.5f, 0.5f), 1f, new Rect(0, 0, 1f, 1), 0.9f );
        guiDurt.enabled = false;

        // The barriers start in the same layout Action3 orbits with, but with no rotation: one 2
        // units below the boss and three copies turned 120 degrees about horizontal axes. They
        // stay hidden until Action3.
        barrier1 = Instantiate( Resources.Load("General/Charactors/Bosses/Nao/BossBarrier") ) as GameObject;
        barrier1.transform.position = transform.position + Vector3.down * 2f;
        barrier1.SetActiveRecursively( false );
        barrier2 = Instantiate( Resources.Load("General/Charactors/Bosses/Nao/BossBarrier") ) as GameObject;
        barrier2.transform.position = transform.position + Quaternion.AngleAxis(120f, Vector3.right) * Vector3.down * 2f;
        barrier2.SetActiveRecursively( false );
        barrier3 = Instantiate( Resources.Load("General/Charactors/Bosses/Nao/BossBarrier") ) as GameObject;
        barrier3.transform.position = transform.position + Quaternion.AngleAxis(120f, new Vector3(-1f*Mathf.Cos(Mathf.PI/3f),0f,Mathf.Sin(Mathf.PI/3f))) * Vector3.down * 2f;
        barrier3.SetActiveRecursively( false );
        barrier4 = Instantiate( Resources.Load("General/Charactors/Bosses/Nao/BossBarrier") ) as GameObject;
        barrier4.transform.position = transform.position + Quaternion.AngleAxis(120f, new Vector3(-1f*Mathf.Cos(Mathf.PI/3f),0f,-1f*Mathf.Sin(Mathf.PI/3f))) * Vector3.down * 2f;
        barrier4.SetActiveRecursively( false );

        // The states form a chain from Action0 to Action1 to Action2 to Action3, switching once t
        // passes 0.8, 0.6 and 0.4 in turn. Action3 never switches, so it lasts until OnDeactivate.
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
            if ( t > 0.8f )
                switcher.Switch( "Action1" );
            break;

        case SwitcherEvent.Deactivate:
            // Only Action0's exit raises the world-space warp. Action2's exit raises the
            // screen-space one.
            BlackWarpLogic.Raise(transform.position);
            break;
        }
    }

    private void Action1( SwitcherEvent e, float t )
    {
        switch ( e )
        {
        case SwitcherEvent.Activate:
            guiTexture.enabled = true;
            // Jumps to the fixed point (-24, 1, -24) while the texture shows. This state has no
            // exit handling.
            rigidbody.MovePosition( new Vector3(-24f, 1f, -24f) );
            break;

        case SwitcherEvent.Update:
            if ( t > 0.6f )
                switcher.Switch( "Action2" );
            break;
        }
    }

    private void Action2( SwitcherEvent e, float t )
    {
        switch ( e )
        {
        case SwitcherEvent.Activate:
            guiDurt.enabled = true;
            // Reuses the overlay from OnActivate and only replaces its texture. The overlay is
            // hidden when this state ends, while the dirt overlay stays enabled.
            guiTexture.texture = Resources.Load("General/Charactors/Bosses/Nao/res/Materials/Textures/NaoTexture3") as Texture;
            break;

        case SwitcherEvent.Update:
            if ( t > 0.4f )
                switcher.Switch( "Action3" );
            break;

        case SwitcherEvent.Deactivate:
            GUIWarpLogic.Raise(new Vector2(0.5f, 0.5f));
            guiTexture.enabled = false;
            break;
        }
    }

    private void Action3( SwitcherEvent e, float t )
    {
        switch ( e )
        {
        case SwitcherEvent.Activate:
            viewParameter.view = "Attack4";
            barrier1.SetActiveRecursively( true );
            barrier2.SetActiveRecursively( true );
            barrier3.SetActiveRecursively( true );
            barrier4.SetActiveRecursively( true );
            break;

        case SwitcherEvent.Update:
            // Uses the same path shape as NaoAttackAction2 but faster. At t 0 the offset is (0, 0,
            // 0); after that, x and z swing within ±8 at rates t/4 and t/5, and y within 0 to 2.
            transform.position = origin + new Vector3(Mathf.Sin(t/4f)*8f, Mathf.Sin(t/1.5f-Mathf.PI/2f)+1f, Mathf.Sin(t/5f)*8f);
            // One shared rotation keeps the four barriers 2 units from the boss in their layout
            // while the whole set spins.
            var rot = Quaternion.Euler(new Vector3(Mathf.Sin(t)*180f,Mathf.Sin(t/2f)*180f,Mathf.Sin(t/3f)*180f));
            barrier1.transform.position = transform.position + rot * Vector3.down * 2f;
            barrier2.transform.position = transform.position + rot * Quaternion.AngleAxis(120f, Vector3.right) * Vector3.down * 2f;
            barrier3.transform.position = transform.position + rot * Quaternion.AngleAxis(120f, new Vector3(-1f*Mathf.Cos(Mathf.PI/3f),0f,Mathf.Sin(Mathf.PI/3f))) * Vector3.down * 2f;
            barrier4.transform.position = transform.position + rot * Quaternion.AngleAxis(120f, new Vector3(-1f*Mathf.Cos(Mathf.PI/3f),0f,-1f*Mathf.Sin(Mathf.PI/3f))) * Vector3.down * 2f;
            break;
        }
    }

    private void OnDeactivate()
    {
        viewParameter.view = null;
        // Releases everything OnActivate created. The Switcher, overlays and barriers are all
        // rebuilt on the next activation.
        Destroy( switcher );
        Destroy( guiTexture );
        Destroy( guiDurt );
        Destroy( barrier1 );
        Destroy( barrier2 );
        Destroy( barrier3 );
        Destroy( barrier4 );
    }
}
