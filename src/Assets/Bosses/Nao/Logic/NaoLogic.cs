/*
 * Sets up the boss Nao with a shadow caster, a splash texture, seven points of life and the named
 * actions its actor can run. NaoControl requests Attack1 through Attack7 by name, so those keys
 * must match.
 */
using UnityEngine;

public class NaoLogic : MonoBehaviour
{
    private LifeParameter lifeParameter;
    private BasicActor actor;
    private GUISplash splash;

    private void Awake()
    {
        ShadowCaster.Attach(gameObject);

        splash = GUISplash.CreateSplash(gameObject, (Texture)Resources.Load("General/Charactors/Bosses/Nao/res/Materials/Textures/NaoTexture4"), 0.8f);
        splash.y = 0.6f;

        lifeParameter = LifeParameter.Attach(gameObject);
        // Max life 7 pairs with NaoControl's half-step thresholds, giving one attack pattern per
        // point of life.
        lifeParameter.maxLife = 7;
        lifeParameter.life = 7;

        actor = BasicActor.Attach(gameObject);
        actor.AddAction<NaoDieAction>("Die");
        actor.AddAction<NaoDamageAction>("Damage");
        actor.AddAction<NaoAttackAction1>("Attack1");
        actor.AddAction<NaoAttackAction2>("Attack2");
        actor.AddAction<NaoAttackAction3>("Attack3");
        actor.AddAction<NaoAttackAction4>("Attack4");
        actor.AddAction<NaoAttackAction5>("Attack5");
        actor.AddAction<NaoAttackAction6>("Attack6");
        actor.AddAction<NaoAttackAction7>("Attack7");
        actor.AddAction<NaoFallAction>("Fall");
        // NaoWalkAction is registered under the name "Attack", so it is reached only by a request
        // for that name.
        actor.AddAction<NaoWalkAction>("Attack");
    }
}
