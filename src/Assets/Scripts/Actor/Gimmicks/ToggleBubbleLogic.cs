/*
 * Flips a Mediator boolean under key each time an attack lands, with a one-second refractory timer
 * between flips. Whenever that boolean differs from the last seen state, whatever changed it, the
 * bubble plays a switch sound and swaps its material.
 */
using UnityEngine;

/// <summary>トグルバブルロジック</summary>
public class ToggleBubbleLogic : MonoBehaviour
{
    bool prestate = false;

    AttackListener attackListener = null;
    Mediator mediator = null;
    public string key = "Switch1";

    float timer = 0.0f;
    /// <summary>
    /// Seconds during which further hits are ignored after a flip.
    /// </summary>
    float refraction = 1.0f;

    /// <summary>Awake</summary>
    void Awake()
    {
        ShadowCaster.Attach(gameObject);
        mediator = Mediator.Attach(gameObject);
        attackListener = AttackListener.Attach(gameObject);
    }

    /// <summary>Update</summary>
    void Update()
    {
        // The timer starts at 0 and both checks need timer < 0, so hits are accepted only after
        // the first Update's decrement.
        if (attackListener.damage > 0.0f &&
            !mediator.GetBool(key, false) &&
            timer < 0.0f)
        {
            timer = refraction;
            mediator.SetBool(key, true);
        }
        // This runs after the first block has already reset timer to refraction, so one hit cannot
        // switch the key on and straight back off in the same frame.
        if (attackListener.damage > 0.0f &&
            mediator.GetBool(key, true) &&
            timer < 0.0f)
        {
            timer = refraction;
            mediator.SetBool(key, false);
        }
        if (timer >= 0.0f) timer -= Time.deltaTime;

        // prestate mirrors the last state shown, so the sound and material change once per actual
        // change of the key.
        if (mediator.GetBool(key, false) != prestate)
        {
            if (prestate)
            {
                SoundSingleton.Play("General/Gimmicks/Bubbles/SwitchBubble/res/SwitchOffSound");
                renderer.sharedMaterial = Resources.Load("General/Gimmicks/Bubbles/SwitchBubble/res/SwitchOffBubbleSphereMaterial") as Material;
            }
            else
            {
                SoundSingleton.Play("General/Gimmicks/Bubbles/SwitchBubble/res/SwitchOnSound");
                renderer.sharedMaterial = Resources.Load("General/Gimmicks/Bubbles/SwitchBubble/res/SwitchOnBubbleSphereMaterial") as Material;
            }
            prestate = !prestate;
        }
    }
}
