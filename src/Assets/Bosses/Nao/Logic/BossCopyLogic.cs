using UnityEngine;

public class BossCopyLogic : MonoBehaviour
{
    private float f1;
    private float f2;
    private float f3;
    private float f4;
    private float f5;
    private float f6;

    private float timer;

    private AllyListener allyListener;
    private DirectionParameter directionParameter;
    private AttackListener attackListener;

    private GameObject child;

    private void Awake()
    {
        ShadowCaster.Attach(gameObject);

        allyListener = AllyListener.Attach(gameObject);
        allyListener.radius = 100;
        directionParameter = DirectionParameter.Attach(gameObject);

        attackListener = AttackListener.Attach(gameObject);
        child = transform.FindChild("BossCopyBarrierView").gameObject;
        child.SetActiveRecursively(false);

        f1 = Random.Range(0.4f, 0.5f);
        f2 = Random.Range(0.4f, 0.5f);
        f3 = Random.Range(0.4f, 0.5f);
        f4 = Random.Range(0, Mathf.PI * 2);
        f5 = Random.Range(0, Mathf.PI * 2);
        f6 = Random.Range(0, Mathf.PI * 2);

        transform.position = new Vector3(Mathf.Sin(f4) * 8, Mathf.Sin(f5) + 2, Mathf.Sin(f6) * 8);
    }

    private void Update()
    {
        directionParameter.direction = allyListener.Direction;

        child.SetActiveRecursively(false);

        if(allyListener.Direction.magnitude < 0.6f)
        {
            child.SetActiveRecursively(true);
        }

        if(attackListener.damage > 0)
        {
            ExplosionLogic.Raise(transform.position, true, true);

            Destroy(gameObject);
        }

        timer += Time.deltaTime;
    }

    private void FixedUpdate()
    {
        Vector3 destination = new Vector3(Mathf.Sin(timer * f1 + f4) * 8, Mathf.Sin(timer * f2 + f5) + 2, Mathf.Sin(timer * f3 + f6) * 8);

        rigidbody.AddForce(1.2f * (destination - transform.position - rigidbody.velocity * Time.deltaTime) / Time.deltaTime / Time.deltaTime, ForceMode.Acceleration);
    }
}
