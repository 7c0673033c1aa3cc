/*
 * Drives the shadow boss each frame from the nearby-ally sensor. It keeps attacking while an ally
 * stays close, and for a grace period that grows with its life after the ally leaves. Otherwise it
 * walks toward the ally, or away from it while damaged.
 */
using UnityEngine;


public class RyukaShadowControl : MonoBehaviour
{
    DirectionParameter directionParameter;
    AllyListener listener;
    BasicActor actor;
    LifeParameter lifeParameter;
    
    float timer;


    /* Unity Methods */

    void Awake ()
    {
        listener = AllyListener.Attach(gameObject);
        listener.radius = 100;
        
        directionParameter = DirectionParameter.Attach(gameObject);

        actor = BasicActor.Attach(gameObject);
        lifeParameter = LifeParameter.Attach(gameObject);
    }

    void Update ()
    {
        directionParameter.direction = listener.Direction;

        // Each frame the ally is within 0.6 and not damaged, the timer is pushed negative. With 3
        // life it becomes -0.25, so attacking goes on for about 0.25 s after the ally moves off.
        if(listener.State != AllyState.Damaged && listener.Direction.magnitude < 0.6f)
            timer = - lifeParameter.life * 0.05f - 0.1f;
            
        if (timer < 0) 
            actor.GetAction<RyukaAttackAction>().BeginAttack();
        else
        {
            actor.GetAction<RyukaAttackAction>().EndAttack();

            if (listener.State == AllyState.Damaged)
            {
                actor.GetAction<RyukaWalkAction>().velocity = - listener.Direction;
                actor.Request("Walk");
            }
            else
            {
                actor.GetAction<RyukaWalkAction>().maxSpeed = 2.0f;
                actor.GetAction<RyukaWalkAction>().maxForce = 30.0f;
                actor.GetAction<RyukaWalkAction>().velocity = listener.Direction;
                actor.Request("Walk");
            }
        }

        timer += Time.deltaTime;
    }
}
