/*
 * Sets up the shadow boss body: light casting, hit detection, 3 life, and six named actions that
 * are picked by name.
 */
using UnityEngine;


public class RyukaShadowLogic : MonoBehaviour
{
    Caller caller;
    FlagBox flagBox;
    LifeParameter lifeParameter;
    AttackListener attackListener;
    BasicActor actor;


    /* Unity Methods */

    void Awake ()
    {
        LightCaster.Attach(gameObject);

        attackListener = AttackListener.Attach(gameObject);

        lifeParameter = LifeParameter.Attach(gameObject);

        lifeParameter.maxLife = 3;
        lifeParameter.life = 3;

        actor = BasicActor.Attach(gameObject);

        // These names are the keys that Request uses, such as "Walk" in the control code.
        actor.AddAction<RyukaDieAction>("Die");
        actor.AddAction<RyukaDamageAction>("Damage");
        actor.AddAction<RyukaAttackAction>("Attack");
        actor.AddAction<RyukaJumpAction>("Jump");
        actor.AddAction<RyukaFallAction>("Fall");
        actor.AddAction<RyukaWalkAction>("Walk");
    }
}
