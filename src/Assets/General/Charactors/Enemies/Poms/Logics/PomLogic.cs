/*
 * Plain pom AI with the same idle-driven structure as the dark pom, but with no retreat hop. A
 * nearby ally always triggers a menace followed by an attack, and otherwise it hops in a wandering
 * direction after 0.8 s idle. It has one life and makes longer, higher hops.
 */
using UnityEngine;


public class PomLogic : MonoBehaviour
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
        lifeParameter.life = 1;

        actor = BasicActor.Attach(gameObject);
        
        actor.AddAction<EnemyDieAction>("Die");
        actor.AddAction<EnemyDrownAction>("Drown");
        actor.AddAction<EnemyDamageAction>("Damage");
        EnemyWaitAction action = actor.AddAction<EnemyWaitAction>("Menace");
        // The 1 s period is replaced by a random 0.3 to 0.8 s each time Update requests Menace.
        action.period = 1;
        action.viewName = "Attack";
        actor.AddProAction<PomAttackAction>("Attack");
        action = actor.AddAction<EnemyWaitAction>("Charge");
        action.period = 0.5f;
        action.viewName = "Charge";
        actor.AddProAction<EnemyJumpAction>("Jump");
        actor.AddAction<EnemyFallAction>("Fall");
    }
    
    void Update()
    {
        if (actor.current == null)
        {
            if (listener.Positive)
            {
                directionParameter.direction = listener.Direction;

                // Only the horizontal part of the ally direction goes to the attack.
                Vector3 direction = listener.Direction;
                direction.y = 0;

                AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("General/Charactors/Enemies/Poms/res/PomMenace"), transform.position);
                actor.GetAction<EnemyWaitAction>("Menace").period = Random.Range(0.3f, 0.8f);
                actor.GetAction<PomAttackAction>().direction = direction;
                actor.Request("Menace");
            } 
            else if (timer > 0.8f)
            {
                Vector3 direction = director.GetDirection();
                directionParameter.direction = direction;
                // Only one EnemyJumpAction is registered, so the unnamed lookup has just that one
                // to find.
                EnemyJumpAction jump = actor.GetAction<EnemyJumpAction>();
                jump.height = 0.8f;
                // A hop 0.8 high whose target is 1.5 times the director's direction; (1,0,0) gives
                // a target of (1.5,0,0).
                jump.target = direction * 1.5f;
                actor.Request("Charge");
            }
            
            // The timer counts only idle time, including frames spent near an ally.
            timer += Time.deltaTime;
        }
        else timer = 0;
    }
}
