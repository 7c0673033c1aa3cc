/*
 * Chooses Ryuka's next action each frame from a single timer. Touching the target at under 0.6
 * units, or running the Damage action, sets the timer below zero. While it climbs back to zero,
 * the boss attacks or backs away. Once the timer is non-negative, the boss retreats if the
 * listener reports damage, starts a one-time Generate phase at a third of max life, and otherwise
 * walks along the listener's direction or, at four-fifths of max life or below, sometimes jumps.
 */
using UnityEngine;

public class RyukaControl : MonoBehaviour
{
    private DirectionParameter directionParameter;
    private AllyListener listener;
    private BasicActor actor;
    private LifeParameter lifeParameter;

    private bool damaged;
    private float timer;

    private bool generated;

    private void Awake()
    {
        listener = AllyListener.Attach(gameObject);
        listener.radius = 100;

        directionParameter = DirectionParameter.Attach(gameObject);

        actor = BasicActor.Attach(gameObject);

        lifeParameter = LifeParameter.Attach(gameObject);
    }

    private void Update()
    {

        directionParameter.direction = listener.Direction;

        if (actor.current == "Damage")
        {
            // The retreat lasts longer as more life is lost: with max life 15 and life 10, timer =
            // 5 * -0.2 - 0.5 = -1.5, so the boss backs away for about 1.5 seconds.
            timer = (lifeParameter.maxLife - lifeParameter.life) * -0.2f - 0.5f;
            damaged = true;
        }

        // Close contact opens an attack window scaled by remaining life: life 15 gives -0.85 and
        // life 5 gives -0.35. The timer is reset on every frame that contact lasts.
        if (!damaged && listener.State != AllyState.Damaged)
        {
            if (listener.Direction.magnitude < 0.6f)
            {
                timer = - lifeParameter.life * 0.05f - 0.1f;
            }
        }

        if(timer < 0)
        {
            if (damaged)
            {
                actor.GetAction<RyukaWalkAction>().velocity = -listener.Direction;
                actor.GetAction<RyukaWalkAction>().maxSpeed = 2;
                actor.GetAction<RyukaWalkAction>().maxForce = 30;
                actor.Request("Walk");
            }
            else
            {
                actor.GetAction<RyukaAttackAction>().BeginAttack();
            }
        }
        else
        {
            // Once the timer is non-negative, damaged is cleared and any pending attack is
            // withdrawn on every frame.
            damaged = false;
            actor.GetAction<RyukaAttackAction>().EndAttack();

            if (listener.State == AllyState.Damaged)
            {
                actor.GetAction<RyukaWalkAction>().velocity = -listener.Direction;
                actor.GetAction<RyukaWalkAction>().maxSpeed = 2;
                actor.GetAction<RyukaWalkAction>().maxForce = 30;
                actor.Request("Walk");
            }
            else
            {
                // With max life 15 this starts at life 5 or below, and generated keeps it from
                // running more than once.
                if(!generated && lifeParameter.life <= lifeParameter.maxLife / 3)
                {
                    // Schedules eight camera shakes 0.5 s apart, running from 0 to 3.5 s.
                    for(int i = 0; i < 8; i++)
                    Invoke("Shake",0.5f * i);

                    GraphicsSingleton.background = (Texture)Resources.Load("Specific/res/Textures/BackGround/BossBack2");
                    actor.Request("Generate");
                    generated = true;
                }
                else
                {
                    if (lifeParameter.life <= lifeParameter.maxLife * 4 / 5)
                    {
                        // Jumps only when about three units away and during the first 0.2 s of
                        // each whole second of timer. One time in five it makes a low hop to the
                        // target. Otherwise it makes a high jump to 2.5 times the offset.
                        if (Mathf.Abs(listener.Direction.magnitude - 3) < 1 && timer % 1 < 0.2f)
                        {
                            if (Random.Range(0f, 1f) < 0.2f)
                            {
                                actor.GetAction<RyukaJumpAction>().target = listener.Direction;
                                actor.GetAction<RyukaJumpAction>().height = 0.4f;
                                actor.Request("Jump");
                            }
                            else
                            {
                                actor.GetAction<RyukaJumpAction>().target = listener.Direction * 2.5f;
                                actor.GetAction<RyukaJumpAction>().height = 2f;
                                actor.Request("Jump");
                            }
                        }
                        else
                        {
                            // Speed and force rise with lost life: at life 5 of 15, maxSpeed = 3.5
                            // + 10 * 0.15 = 5 and maxForce = 30 + 20 = 50.
                            actor.GetAction<RyukaWalkAction>().maxSpeed = 3.5f + (lifeParameter.maxLife - lifeParameter.life) * 0.15f;
                            actor.GetAction<RyukaWalkAction>().maxForce = 30 + (lifeParameter.maxLife - lifeParameter.life) * 2;
                            actor.GetAction<RyukaWalkAction>().velocity = listener.Direction;
                            actor.Request("Walk");
                        }
                    }
                    else
                    {
                        actor.GetAction<RyukaWalkAction>().maxSpeed = 3.5f + (lifeParameter.maxLife - lifeParameter.life) * 0.15f;
                        actor.GetAction<RyukaWalkAction>().maxForce = 30 + (lifeParameter.maxLife - lifeParameter.life) * 2;
                        actor.GetAction<RyukaWalkAction>().velocity = listener.Direction;
                        actor.Request("Walk");
                    }
                }
            }
        }

        timer += Time.deltaTime;
    }

    private void Shake()
    {
        CameraSingleton.Shake();
    }
}
