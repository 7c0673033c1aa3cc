/*
 * Barrier attack for Ryuka. When activated, it disables the attack listener, shows the child
 * "RyukaBarrierView" and keeps its damage emitter on for about 0.1 seconds, then restores the
 * listener and hides the child on deactivation. RyukaControl calls BeginAttack to make Condition
 * offer the action once, and EndAttack to withdraw the offer.
 */
using UnityEngine;

public class RyukaAttackAction : MonoBehaviour
{
    private bool attackable = false;

    private AttackListener attackListener;
    private DamageEmitter damageEmitter;
    private LifeParameter lifeParameter;
    private ViewParameter viewParameter;

    private float timer;

    private GameObject child;

    private Decision Condition()
    {
        if (attackable)
        {
            return Decision.Once;
        }

        return Decision.Idle;
    }

    private void Awake()
    {
        attackListener = AttackListener.Attach(gameObject);
        lifeParameter = LifeParameter.Attach(gameObject);
        viewParameter = ViewParameter.Attach(gameObject);
        // The child must exist when Awake runs, and it stays hidden until an attack starts.
        child = transform.FindChild("RyukaBarrierView").gameObject;
        child.SetActiveRecursively(false);
        damageEmitter = DamageEmitter.Attach(child);
    }

    private void OnActivate()
    {
        attackListener.enabled = false;
        child.SetActiveRecursively(true);
        damageEmitter.enabled = true;
        viewParameter.view = "Attack";
        timer = 0;
    }

    private void Update()
    {
        // The timer resets in OnActivate, so the emitter is on only during the first tenth of a
        // second of each attack.
        if(timer > 0.1f)
        {
            damageEmitter.enabled = false;
        }

        timer += Time.deltaTime;
    }

    private void OnDeactivate()
    {
        attackListener.enabled = true;
        child.SetActiveRecursively(false);
        viewParameter.view = null;
    }

    public void BeginAttack()
    {
        attackable = true;
    }

    public void EndAttack()
    {
        // This also disables the component, which stops Update from running.
        enabled = false;
        attackable = false;
    }
}
