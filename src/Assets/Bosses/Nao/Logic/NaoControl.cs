/*
 * Each frame, faces the boss along the ally listener's direction and requests one of seven attack
 * actions chosen by remaining life, so the attack pattern moves on as life drops.
 */
using UnityEngine;

public class NaoControl : MonoBehaviour
{
    private DirectionParameter directionParameter;
    private AllyListener listener;
    private BasicActor actor;
    private LifeParameter lifeParameter;

    private bool damaged;
    private float timer;

    private bool generated;

    private GameObject sysobj;

    private void Awake()
    {
        listener = AllyListener.Attach(gameObject);
        listener.radius = 100;

        lifeParameter = LifeParameter.Attach(gameObject);

        directionParameter = DirectionParameter.Attach(gameObject);

        actor = BasicActor.Attach(gameObject);
    }

    private void Update()
    {
        directionParameter.direction = listener.Direction;
        
        // The thresholds sit halfway between whole life values. Life 7 requests Attack1, life 6
        // requests Attack2, and so on down to life 1 or less, which requests Attack7. For example,
        // life 3.0 fails the < 1.5 and < 2.5 checks but passes < 3.5, so it gives Attack5.
        if (lifeParameter.life < 1.5f)
        {
            actor.Request("Attack7");
        }
        else if (lifeParameter.life < 2.5f)
        {
            actor.Request("Attack6");
        }
        else if (lifeParameter.life < 3.5f)
        {
            actor.Request("Attack5");
        }
        else if (lifeParameter.life < 4.5f)
        {
            actor.Request("Attack4");
        }
        else if (lifeParameter.life < 5.5f)
        {
            actor.Request("Attack3");
        }
        else if (lifeParameter.life < 6.5f)
        {
            actor.Request("Attack2");
        }
        else
        {
            actor.Request("Attack1");
        }
    }
}
