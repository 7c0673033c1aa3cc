/*
 * Death action. Condition returns Occupy once life is zero or below, and activation raises the
 * enemy death effect, sets the "Die" view and destroys the object.
 */
using UnityEngine;

public class RyukaDieAction : MonoBehaviour
{
    private LifeParameter lifeParameter;
    private ViewParameter viewParameter;

    private Decision Condition()
    {
        if (lifeParameter.life <= 0)
        {
            return Decision.Occupy;
        }

        return Decision.Idle;
    }

    private void Awake()
    {
        lifeParameter = LifeParameter.Attach(gameObject);
        viewParameter = ViewParameter.Attach(gameObject);
    }

    private void OnActivate()
    {
        EnemyDieLogic.Raise(transform.position);
        viewParameter.view = "Die";

        Destroy(gameObject);
    }
}
