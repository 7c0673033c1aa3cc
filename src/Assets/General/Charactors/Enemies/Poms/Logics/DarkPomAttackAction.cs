/*
 * Dash attack for the dark pom. On activation it plays a sound and gives the rigidbody a one-off
 * horizontal velocity kick, then it disables itself after about a second.
 */
using UnityEngine;


public class DarkPomAttackAction : MonoBehaviour
{
    ViewParameter viewParameter;
    
    float timer;

    public Vector3 direction;

    float maxSpeed = 5;

    Decision Condition = Decision.RequestOccupy;


    void Awake()
    {
        viewParameter = ViewParameter.Attach(gameObject);
    }
    
    void OnActivate ()
    {
        timer = 0;
        viewParameter.view = "Attack";
        
        AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("General/Charactors/Enemies/Poms/res/PomDash"), transform.position);
        
        // Zeroing y first keeps the dash flat. A direction of (3,0,4) clamps to (0.6,0,0.8) and,
        // with a roll of 10, becomes (6,0,8).
        direction.y = 0;
        direction = Vector3.ClampMagnitude(direction, 1) * Random.Range(9f, 12f);
        
        maxSpeed = Random.Range(5f, 9f);
        
        rigidbody.AddForce(direction, ForceMode.VelocityChange);
    }

    void Update ()
    {
        if (timer > 1) 
            enabled = false;
        
        timer += Time.deltaTime;
    }
 
    void FixedUpdate ()
    {
    }
    
    void OnDeactivate ()
    {
        viewParameter.view = null;
    }
}
