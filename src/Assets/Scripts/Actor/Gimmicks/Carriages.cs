/*
 * Seven carriage gimmicks that each set themselves up in Awake by adding a CatchEmitter and a
 * Caller, then registering named entries ("Bringed", "Wait", and "Thrown" for some of them) whose
 * conditions and per-update lambdas read the emitter's catched flag and catchPoint. While a
 * carriage is caught, it is moved onto catchPoint every update. The actions freeze or unfreeze its
 * position, start a short thrown countdown, and push it with the catcher's velocity. Fields such
 * as preCatcher, origin and thrown hold state between the lambdas of different entries. A value
 * saved in one action (catcher mass, music clip, fog density) is written back in another.
 */
using UnityEngine;

/// <summary>碇ロジック</summary>
public class AnchorLogic : MonoBehaviour
{
    /// <summary>
    /// Spawn position captured in Awake. The Wait action moves the anchor back here.
    /// </summary>
    Vector3 origin = Vector3.zero;
    /// <summary>
    /// The catcher's own mass, saved before it is raised by 2.5 for as long as it holds the anchor,
    /// so it can be restored afterwards.
    /// </summary>
    float mass = 0.0f;

    Caller caller = null;
    CatchEmitter catchEmitter = null;

    float thrown = 0.0f;

    /// <summary>
    /// Keeps the catcher after the catch so the later action can still restore its mass and read
    /// its velocity.
    /// </summary>
    GameObject preCatcher = null;

    /// <summary>Awake</summary>
    void Awake()
    {
        ShadowCaster.Attach(gameObject);
        origin = transform.position;
        catchEmitter = gameObject.AddComponent<CatchEmitter>();

        caller = gameObject.AddComponent<Caller>();
        caller.AlwaysCheck = true;
        caller.NullPermit = true;
        // Bringed is keyed to catchEmitter.catched. Each update snaps the anchor to catchPoint and
        // returns catched, so holding lasts only as long as the emitter reports a catch.
        caller.AddCall(
            "Bringed",
            () => { return catchEmitter.catched; },
            (float t) => { if (catchEmitter.catched) rigidbody.MovePosition(catchEmitter.catchPoint); return catchEmitter.catched; },
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            () =>
        {
            rigidbody.constraints |= RigidbodyConstraints.FreezePosition;
            preCatcher = catchEmitter.catcherObject;
            thrown = 2.0f;

            // Example: a catcher of mass 1.0 is saved here and weighs 3.5 while holding. The next
            // action writes 1.0 back.
            mass = preCatcher.rigidbody.mass;
            preCatcher.rigidbody.mass += 2.5f;
            return;
        },
            () =>
        {
            // Making the collider solid lets the dropped anchor collide. Wait turns it back into a
            // trigger once it is at origin.
            collider.isTrigger = false;
            rigidbody.constraints &= ~RigidbodyConstraints.FreezePosition;

            // The catcher can be destroyed between catch and release, so both the object and its
            // rigidbody are checked before restoring mass.
            if (preCatcher != null && preCatcher.rigidbody != null)
            {
                preCatcher.rigidbody.mass = mass;
                // VelocityChange ignores the anchor's own mass, so the catcher's current velocity
                // is added to the anchor unchanged.
                rigidbody.AddForce(preCatcher.rigidbody.velocity, ForceMode.VelocityChange);
            }
            return;
        },
            null);

        caller.AddCall(
            "Wait",
            null,
            (float t) => { return true; },
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            () =>
        {
            collider.isTrigger = true;
            // The anchor returns to spawn, is frozen there as a trigger, and the appear sound
            // plays.
            rigidbody.MovePosition(origin);
            rigidbody.constraints |= RigidbodyConstraints.FreezePosition;
            AudioSource.PlayClipAtPoint(Resources.Load("General/Gimmicks/Carriages/res/AppearSound") as AudioClip, transform.position);
        },
            null,
            null);
    }
}

/// <summary>風船ロジック</summary>
public class BalloonLogic : MonoBehaviour
{
    /// <summary>移動速度</summary>
    const float BALLOON_MOVESPEED = 1.0f;

    Caller caller = null;
    CatchEmitter catchEmitter = null;
    /// <summary>
    /// Vertical speed the catcher is held at while carrying, and the upward velocity added on each
    /// update during the thrown countdown.
    /// </summary>
    public float upSpeed = 0.5f;
    /// <summary>
    /// Seconds a catcher may hold the balloon. The gauge counts down from this and the emitter is
    /// released once t exceeds it.
    /// </summary>
    public float period = 6.0f;

    Vector3 origin = Vector3.zero;

    float thrown = 0.0f;

    TimerGauge timerGauge = null;

    /// <summary>Awake</summary>
    void Awake()
    {
        ShadowCaster.Attach(gameObject);
        catchEmitter = gameObject.AddComponent<CatchEmitter>();
        origin = transform.position;

        timerGauge = gameObject.AddComponent<TimerGauge>();

        collider.isTrigger = true;

        caller = gameObject.AddComponent<Caller>();
        caller.AlwaysCheck = true;
        caller.NullPermit = true;
        caller.AddCall(
            "Bringed",
            () => { return catchEmitter.catched; },
            (float t) =>
        {
            // Remaining time shown on the gauge. With period 6 and t 2, it shows 4.
            timerGauge.time = period - t;

            if (t > period)
            {
                catchEmitter.Release();
            }
            return catchEmitter.catched;
        },
            null,
            (float t) =>
        {
            if (catchEmitter.catched)
            {
                timerGauge.maxTime = period;
                // Assigning rigidbody.position moves the balloon straight to catchPoint instead of
                // interpolating like MovePosition.
                rigidbody.position = catchEmitter.catchPoint;

                Vector3 catcherVelocity = catchEmitter.catcherObject.rigidbody.velocity;
                // Adding upSpeed minus the current vertical velocity sets the catcher's vertical
                // speed to exactly upSpeed. For example, vy -3 with upSpeed 0.5 gets +3.5.
                catchEmitter.catcherObject.rigidbody.AddForce(new Vector3(0.0f, upSpeed - catcherVelocity.y, 0.0f), ForceMode.VelocityChange);
                // Only the horizontal part is clamped next, so the vertical correction above is
                // not undone by the speed cap.
                catcherVelocity.y = 0.0f;
                if (catcherVelocity.magnitude > BALLOON_MOVESPEED)
                {
                    // This caps horizontal speed at BALLOON_MOVESPEED. Velocity (3,0,4) has
                    // magnitude 5, so dir = (0.6,0,0.8) - (3,0,4) = (-2.4,0,-3.2), which leaves
                    // (0.6,0,0.8).
                    Vector3 dir = Vector3.Normalize(catcherVelocity) * BALLOON_MOVESPEED - catcherVelocity;
                    catchEmitter.catcherObject.rigidbody.AddForce(dir, ForceMode.VelocityChange);
                }
            }
            return catchEmitter.catched;
        },
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            () =>
        {
            timerGauge.enabled = true;
            rigidbody.constraints |= RigidbodyConstraints.FreezePosition;
            // Starts a two-second Thrown countdown, which the Thrown entry's condition checks.
            thrown = 2.0f;
            return;
        },
            null,
            null);

        caller.AddCall(
            "Thrown",
            () => { return (thrown > 0.0f); },
            (float t) =>
        {
            // Counts down in seconds via deltaTime, so 2.0 lasts about two seconds at any frame
            // rate.
            thrown -= Time.deltaTime;
            // Each update adds upSpeed to the upward velocity, so the push builds up over the
            // countdown.
            rigidbody.AddForce(Vector3.up * upSpeed, ForceMode.VelocityChange);
            return (thrown > 0.0f);
        },
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            () =>
        {
            timerGauge.enabled = false;
            rigidbody.constraints &= ~RigidbodyConstraints.FreezePosition;
            return;
        },
            null,
            null);

        caller.AddCall(
            "Wait",
            null,
            (float t) => { return true; },
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            () =>
        {
            timerGauge.enabled = false;
            rigidbody.MovePosition(origin);
            rigidbody.constraints |= RigidbodyConstraints.FreezePosition;
            AudioSource.PlayClipAtPoint(Resources.Load("General/Gimmicks/Carriages/res/AppearSound") as AudioClip, transform.position);
        },
            null,
            null);
    }
}

/// <summary>無敵化機ロジック</summary>
public class InvinciblizerLogic : MonoBehaviour
{
    Vector3 origin = Vector3.zero;

    Caller caller = null;
    CatchEmitter catchEmitter = null;

    float thrown = 0.0f;

    /// <summary>
    /// The music clip that was playing before the catch, restored when the barrier is removed.
    /// </summary>
    AudioClip preclip = null;
    GameObject barrier = null;
    GameObject preCatcher = null;

    /// <summary>Awake</summary>
    void Awake()
    {
        ShadowCaster.Attach(gameObject);
        origin = transform.position;
        catchEmitter = gameObject.AddComponent<CatchEmitter>();

        caller = gameObject.AddComponent<Caller>();
        caller.AlwaysCheck = true;
        caller.NullPermit = true;
        caller.AddCall(
            "Bringed",
            () => { return catchEmitter.catched; },
            (float t) => { if (catchEmitter.catched) rigidbody.MovePosition(catchEmitter.catchPoint); return catchEmitter.catched; },
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            () =>
        {
            rigidbody.constraints |= RigidbodyConstraints.FreezePosition;
            thrown = 2.0f;

            // The barrier is parented to the catcher and placed at its position, so it follows the
            // catcher until the next action destroys it.
            barrier = Instantiate(Resources.Load("General/Gimmicks/Carriages/Invinciblizer/InvinciblizerBarrier")) as GameObject;
            barrier.transform.parent = catchEmitter.catcherObject.transform;
            barrier.transform.position = catchEmitter.catcherObject.transform.position;

            preCatcher = catchEmitter.catcherObject;
            // With the catcher's DamageListener disabled it takes no damage while holding. It is
            // re-enabled later only if preCatcher still exists.
            preCatcher.gameObject.GetComponent<DamageListener>().enabled = false;

            // The current clip is saved before swapping, so the later action can put back whatever
            // was playing.
            preclip = MusicSingleton.clip;
            MusicSingleton.clip = Resources.Load("General/Gimmicks/Carriages/Invinciblizer/res/InvincibleMusic") as AudioClip;
            return;
        },
            () =>
        {
            collider.isTrigger = false;

            if (preCatcher != null)
            {
                preCatcher.gameObject.GetComponent<DamageListener>().enabled = true;
            }
            rigidbody.constraints &= ~RigidbodyConstraints.FreezePosition;
            MusicSingleton.clip = preclip;
            Destroy(barrier);
            return;
        },
            null);

        caller.AddCall(
            "Wait",
            null,
            (float t) => { return true; },
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            () =>
        {
            collider.isTrigger = true;
            rigidbody.MovePosition(origin);
            rigidbody.constraints |= RigidbodyConstraints.FreezePosition;
            AudioSource.PlayClipAtPoint(Resources.Load("General/Gimmicks/Carriages/res/AppearSound") as AudioClip, transform.position);
        },
            null,
            null);
    }
}

/// <summary>ランプキャリッジロジック</summary>
public class LampLogic : MonoBehaviour
{
    /// <summary>
    /// Fog density in effect before the catch. It is written back when the Thrown countdown action
    /// runs.
    /// </summary>
    FogDensity original = default(FogDensity);

    Caller caller = null;
    CatchEmitter catchEmitter = null;

    float thrown = 0.0f;

    GameObject preCatcher = null;

    /// <summary>Awake</summary>
    void Awake()
    {
        ShadowCaster.Attach(gameObject);
        catchEmitter = gameObject.AddComponent<CatchEmitter>();

        caller = gameObject.AddComponent<Caller>();
        caller.AlwaysCheck = true;
        caller.NullPermit = true;
        caller.AddCall(
            "Bringed",
            () => { return catchEmitter.catched; },
            (float t) => { if (catchEmitter.catched) rigidbody.MovePosition(catchEmitter.catchPoint); return catchEmitter.catched; },
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            () =>
        {
            rigidbody.constraints |= RigidbodyConstraints.FreezePosition;
            preCatcher = catchEmitter.catcherObject;
            thrown = 2.0f;

            // The current fog is saved, then set to Normal, for the time the lamp is carried and
            // thrown.
            original = GraphicsSingleton.fogDensity;
            GraphicsSingleton.fogDensity = FogDensity.Normal;
        },
            null,
            null);

        caller.AddCall(
            "Thrown",
            () => { return (thrown > 0.0f); },
            (float t) =>
        {
            thrown -= Time.deltaTime;
            return (thrown > 0.0f);
        },
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            () =>
        {
            rigidbody.constraints &= ~RigidbodyConstraints.FreezePosition;

            if (preCatcher != null && preCatcher.rigidbody != null)
            {
                // The factor 5 means a catcher moving at 2 units/s sends the lamp off at an added
                // 10 units/s.
                rigidbody.AddForce(preCatcher.rigidbody.velocity * 5.0f, ForceMode.VelocityChange);
            }

            GraphicsSingleton.fogDensity = original;

            return;
        },
            null,
            null);

        caller.AddCall(
            "Wait",
            null,
            (float t) => { return true; },
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            () =>
        {
            // The lamp has no origin, so in Wait it only freezes in place instead of returning to
            // a spawn point.
            rigidbody.constraints |= RigidbodyConstraints.FreezePosition;
            return;
        },
            null,
            null);
    }
}

/// <summary>ストーンキャリッジロジック</summary>
public class StoneLogic : MonoBehaviour
{
    Caller caller = null;
    AttackEmitter attackEmitter = null;
    CatchEmitter catchEmitter = null;

    Vector3 origin = Vector3.zero;

    float thrown = 0.0f;

    GameObject preCatcher = null;

    /// <summary>Awake</summary>
    void Awake()
    {
        ShadowCaster.Attach(gameObject);
        attackEmitter = gameObject.AddComponent<AttackEmitter>();
        // One point of damage, dealt only while the emitter is enabled. That happens only when the
        // thrown countdown ends, and catching and Wait disable it again.
        attackEmitter.damage = 1.0f;
        attackEmitter.enabled = false;

        catchEmitter = gameObject.AddComponent<CatchEmitter>();
        origin = transform.position;

        caller = gameObject.AddComponent<Caller>();
        caller.AlwaysCheck = true;
        caller.NullPermit = true;
        caller.AddCall(
            "Bringed",
            () => { return catchEmitter.catched; },
            (float t) => { if (catchEmitter.catched) rigidbody.MovePosition(catchEmitter.catchPoint); return catchEmitter.catched; },
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            () =>
        {
            // The stone is disarmed and made solid as soon as it is caught, so carrying it does no
            // damage.
            attackEmitter.enabled = false;
            collider.isTrigger = false;
            rigidbody.constraints |= RigidbodyConstraints.FreezePosition;
            preCatcher = catchEmitter.catcherObject;
            thrown = 2.0f;
        },
            null,
            null);

        caller.AddCall(
            "Thrown",
            () => { return (thrown > 0.0f); },
            (float t) =>
        {
            thrown -= Time.deltaTime;
            return (thrown > 0.0f);
        },
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            () =>
        {
            rigidbody.constraints &= ~RigidbodyConstraints.FreezePosition;

            if (preCatcher != null && preCatcher.rigidbody != null)
            {
                // The factor 7 is the strongest push among these carriages: a catcher at 2 units/s
                // launches the stone with an added 14 units/s.
                rigidbody.AddForce(preCatcher.rigidbody.velocity * 7.0f, ForceMode.VelocityChange);
            }

            // The stone is armed as it is launched, so it hurts what it hits in flight.
            attackEmitter.enabled = true;
        },
            null,
            null);

        caller.AddCall(
            "Wait",
            null,
            (float t) => { return true; },
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            () =>
        {
            collider.isTrigger = true;
            attackEmitter.enabled = false;
            rigidbody.MovePosition(origin);
            rigidbody.constraints |= RigidbodyConstraints.FreezePosition;
            AudioSource.PlayClipAtPoint(Resources.Load("General/Gimmicks/Carriages/res/AppearSound") as AudioClip, transform.position);
        },
            null,
            null);
    }
}

/// <summary>ボムロジック</summary>
public class TimeBombLogic : MonoBehaviour
{
    Caller caller = null;
    CatchEmitter catchEmitter = null;
    public AudioClip stoneAppear = null;
    public float period = 7.0f;

    Vector3 origin = Vector3.zero;

    float thrown = 0.0f;

    /// <summary>
    /// Fuse seconds remaining, refilled to period by a Wait action. Bringed and Thrown both burn
    /// it, so the fuse keeps running across catch and throw.
    /// </summary>
    float timer = 0.0f;

    GameObject preCatcher = null;

    TextureCell cell = null;

    /// <summary>Awake</summary>
    void Awake()
    {
        ShadowCaster.Attach(gameObject);
        cell = TextureCell.Attach(gameObject);
        // The bomb uses a 4x4 sprite sheet, with rows chosen by elapsed fuse time and columns
        // blinking.
        cell.verticalCount = 4;
        cell.horizontalCount = 4;

        catchEmitter = gameObject.AddComponent<CatchEmitter>();
        origin = transform.position;

        caller = gameObject.AddComponent<Caller>();
        caller.AlwaysCheck = true;
        caller.NullPermit = true;
        caller.AddCall(
            "Bringed",
            () => { return catchEmitter.catched; },
            (float t) =>
        {
            // index = floor(8 - min(8, timer)) rises by 1 per burnt second. Timer 7 gives index 1,
            // row 0 and column base 2. Timer 0.5 gives index 7, row 3 and column base 2.
            int index = Mathf.FloorToInt(8 - Mathf.Min(8, timer));
            cell.verticalIndex = index / 2;
            // The added bit flips every 0.25 s. Timer 7 gives floor(28) = 28, even, so column 2.
            // Timer 6.9 gives floor(27.6) = 27, odd, so column 3.
            cell.horizontalIndex = (index % 2) * 2 + Mathf.FloorToInt(timer / 0.25f) % 2;

            if (catchEmitter.catched) rigidbody.MovePosition(catchEmitter.catchPoint);

            // The fuse burns even while held. Once it drops below zero, the bomb is released and
            // an explosion is raised at its position.
            timer -= Time.deltaTime;
            if (timer < 0.0f)
            {
                catchEmitter.Release();
                ExplosionLogic.Raise(transform.position, true, true);
            }

            return catchEmitter.catched;
        },
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            () =>
        {
            // The bomb becomes solid on catch and stays solid until Wait makes it a trigger again.
            collider.isTrigger = false;
            rigidbody.constraints |= RigidbodyConstraints.FreezePosition;
            preCatcher = catchEmitter.catcherObject;
        },
            null,
            null);

        caller.AddCall(
            "Thrown",
            () => { return (timer > 0.0f); },
            (float t) =>
        {
            int index = Mathf.FloorToInt(8 - Mathf.Min(8, timer));
            cell.verticalIndex = index / 2;
            cell.horizontalIndex = (index % 2) * 2 + Mathf.FloorToInt(timer / 0.25f) % 2;

            timer -= Time.deltaTime;
            if (timer < 0.0f)
            {
                catchEmitter.Release();
                ExplosionLogic.Raise(transform.position, true, true);
            }

            return (timer > 0.0f);
        },
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            () =>
        {
            rigidbody.constraints &= ~RigidbodyConstraints.FreezePosition;

            if (preCatcher != null && preCatcher.rigidbody != null)
            {
                // When the countdown action runs, the bomb gets five times the catcher's velocity,
                // for example 3 units/s becomes 15.
                rigidbody.AddForce(preCatcher.rigidbody.velocity * 5.0f, ForceMode.VelocityChange);
            }
        },
            null,
            null);

        caller.AddCall(
            "Wait",
            null,
            (float t) =>
        {
            cell.verticalIndex = 0;
            // The idle blink alternates columns 0 and 1 of row 0 every half second. For example, t
            // 0.7 gives floor(1.4) = 1.
            cell.horizontalIndex = Mathf.FloorToInt(t / 0.5f) % 2;
            return true;
        },
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            () =>
        {
            collider.isTrigger = true;
            rigidbody.MovePosition(origin);
            rigidbody.constraints |= RigidbodyConstraints.FreezePosition;
            AudioSource.PlayClipAtPoint(Resources.Load("General/Gimmicks/Carriages/res/AppearSound") as AudioClip, transform.position);
        },
            () =>
        {
            // Refills the fuse to period, 7 seconds by default, so each new catch starts with a
            // full fuse.
            timer = period;
        },
            null);
    }
}

/// <summary>トジャキャリッジロジック</summary>
public class TogglerLogic : MonoBehaviour
{
    TextureCell cell = null;
    Mediator mediator = null;

    Caller caller = null;
    CatchEmitter catchEmitter = null;

    GameObject preCatcher = null;

    /// <summary>
    /// Mediator key written true when caught and false when the Wait action runs.
    /// </summary>
    public string key = "Toggler";

    /// <summary>Awake</summary>
    void Awake()
    {
        ShadowCaster.Attach(gameObject);
        cell = TextureCell.Attach(gameObject);
        // 2x2 sprite sheet. Cell (0,0) is shown while caught and cell (0,1) after the Wait action.
        cell.verticalCount = 2;
        cell.horizontalCount = 2;
        mediator = Mediator.Attach(gameObject);

        catchEmitter = gameObject.AddComponent<CatchEmitter>();

        caller = gameObject.AddComponent<Caller>();
        caller.AlwaysCheck = true;
        caller.NullPermit = true;
        caller.AddCall(
            "Bringed",
            () => { return catchEmitter.catched; },
            (float t) => { if (catchEmitter.catched) rigidbody.MovePosition(catchEmitter.catchPoint); return catchEmitter.catched; },
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            () =>
        {
            cell.verticalIndex = 0;
            cell.horizontalIndex = 0;
            collider.isTrigger = false;
            rigidbody.constraints |= RigidbodyConstraints.FreezePosition;
            preCatcher = catchEmitter.catcherObject;

            // Setting the key on catch, together with clearing it in Wait, makes the key follow
            // the Bringed/Wait pairing.
            mediator.SetBool(key, true);
        },
            null,
            null);

        caller.AddCall(
            "Wait",
            null,
            (float t) => { return true; },
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            () =>
        {
            cell.verticalIndex = 0;
            cell.horizontalIndex = 1;
            // There is no Thrown entry, so this Wait action also unfreezes the carriage and pushes
            // it with the catcher's velocity.
            rigidbody.constraints &= ~RigidbodyConstraints.FreezePosition;

            if (preCatcher != null && preCatcher.rigidbody != null)
            {
                // Five times the catcher's velocity, the same launch strength as the lamp and
                // bomb.
                rigidbody.AddForce(preCatcher.rigidbody.velocity * 5.0f, ForceMode.VelocityChange);
            }

            mediator.SetBool(key, false);
        },
            null,
            null);
    }
}
