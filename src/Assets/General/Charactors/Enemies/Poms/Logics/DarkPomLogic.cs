/*
 * Dark pom enemy AI. While idle, it either hops back from a nearby ally or menaces it before
 * dashing at it; with no ally near, it hops in a wandering direction after 0.8 s of idleness.
 * Awake registers the named actions, and Update only picks and configures them when no action is
 * running.
 */
using UnityEngine;


public class DarkPomLogic : MonoBehaviour
{
    DamageEmitter damageEmitter;
    AttackListener attackListener;
    WaterListener waterListener;
    FallListener fallListener;
    AllyListener listener;
    
    LifeParameter lifeParameter;
    
    DirectionParameter directionParameter;
    
    Directer director;
    
    BasicActor actor;
    
    
    float timer;
    
    
    void Awake()
    {
        ShadowCaster.Attach(gameObject);
        
        damageEmitter = DamageEmitter.Attach(gameObject);

        attackListener = AttackListener.Attach(gameObject);
        
        waterListener = WaterListener.Attach(gameObject);
        
        fallListener = FallListener.Attach(gameObject);
        
        listener = AllyListener.Attach(gameObject);
        listener.radius = 3;
        
        directionParameter = DirectionParameter.Attach(gameObject);

        director = Directer.Attach(gameObject);
        
        lifeParameter = LifeParameter.Attach(gameObject);
        // Three hits of life, against one for the plain pom.
        lifeParameter.maxLife = 3;
        lifeParameter.life = 3;

        actor = BasicActor.Attach(gameObject);
        
        actor.AddAction<EnemyDieAction>("Die");
        actor.AddAction<EnemyDrownAction>("Drown");
        actor.AddAction<EnemyDamageAction>("Damage");
        actor.AddAction<EnemyJumpAction>("Jump1");
        // The Menace wait shows the Attack view and is registered just before the Attack dash; its
        // 0.2 s period is overwritten with a random one in Update.
        EnemyWaitAction action = actor.AddAction<EnemyWaitAction>("Menace");
        action.period = 0.2f;
        action.viewName = "Attack";
        actor.AddProAction<DarkPomAttackAction>("Attack");
        action = actor.AddAction<EnemyWaitAction>("Charge2");
        action.period = 0.5f;
        action.viewName = "Charge";
        actor.AddProAction<EnemyJumpAction>("Jump2");
        actor.AddAction<EnemyFallAction>("Fall");
    }
    
    void Update()
    {
        // Decisions are made only while idle. Any running action resets the timer to 0, so
        // wandering waits a full 0.8 s of idleness.
        if (actor.current == null)
        {
            if (listener.Positive)
            {
                // A zero direction always falls through to the menace branch. Otherwise the
                // retreat hop and the menace are each chosen half the time.
                if (listener.Direction.magnitude > 0 && Random.value < 0.5f) 
                {
                    directionParameter.direction = listener.Direction;
                    EnemyJumpAction jump = actor.GetAction<EnemyJumpAction>("Jump1");
                    jump.height = 0.5f; 
                    // The hop lands one unit directly away from the ally.
                    jump.target = - Vector3.Normalize(listener.Direction) * 1f;
                    actor.Request("Jump1");
                }
                else
                {
                    directionParameter.direction = listener.Direction;
                    Vector3 direction = listener.Direction;
                    direction.y = 0;

                    AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("General/Charactors/Enemies/Poms/res/PomMenace"), transform.position);
                    actor.GetAction<EnemyWaitAction>("Menace").period = Random.Range(0.1f, 0.3f);
                    actor.GetAction<DarkPomAttackAction>().direction = direction;
                    actor.Request("Menace");
                }
            } 
            else if (timer > 0.8f)
            {
                Vector3 direction = director.GetDirection();

                directionParameter.direction = direction;
                // Jump2 is set up here, while Charge2 is what gets requested; Jump2 is registered
                // right after Charge2.
                EnemyJumpAction jump = actor.GetAction<EnemyJumpAction>("Jump2");
                jump.height = 0.4f; 
                jump.target = direction * 1f;
                actor.Request("Charge2");
            }
            
            timer += Time.deltaTime;
        }
        else timer = 0;
    }
}
