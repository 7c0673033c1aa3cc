/*
 * Sets Ryuka's life to 15 and registers the actions that RyukaControl requests by name (Walk,
 * Jump, Generate) or looks up by type.
 */
using UnityEngine;

public class RyukaLogic : MonoBehaviour
{
    private LifeParameter lifeParameter;
    private BasicActor actor;

    private void Awake()
    {
        lifeParameter = LifeParameter.Attach(gameObject);
        // RyukaControl's thresholds derive from this value: Generate at life 5 and jumps from life
        // 12 down.
        lifeParameter.maxLife = 15;
        lifeParameter.life = 15;

        actor = BasicActor.Attach(gameObject);
        actor.AddAction<RyukaGenerateAction>("Generate");
        actor.AddAction<RyukaDieAction>("Die");
        actor.AddAction<RyukaDamageAction>("Damage");
        actor.AddAction<RyukaAttackAction>("Attack");
        actor.AddAction<RyukaJumpAction>("Jump");
        actor.AddAction<RyukaFallAction>("Fall");
        actor.AddAction<RyukaWalkAction>("Walk");
    }
}
