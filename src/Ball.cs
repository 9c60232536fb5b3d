/*
 * Drives one ball through three launch paths, then keeps it moving at a constant speed. ResetBall,
 * ResetSpecialBall and ResetDuplicateBall each hide and freeze the ball. An Activate step then
 * shows it and a Start step hands it back to physics: on 0.5 s and 0.75 s timers for the normal
 * and special paths, and at once for the duplicate path. FixedUpdate moves a normal ball through a
 * gravity arc, a speed ramp and a fixed-speed phase, tracked by isStarting, isLerpingToSpeed and
 * isMoving, all measured against BallManager.ballSpeed. Wall hits report to GameManager and, in
 * darkness mode, briefly reveal the ball.
 */
using UnityEngine;
using DG.Tweening;
using QUADETRA;
using QUADETRA.QUADETRAUtils;

public class Ball : MonoBehaviour
{
    /// <summary>
    /// Chooses which Unity callback runs ResetBall and places the ball; Manually leaves both to
    /// outside callers.
    /// </summary>
    public enum StartupMode { Awake, Start, OnEnable, Manually };
    public StartupMode startupMode;
    private Collider2D ballCollider;
    public Rigidbody2D ballBody;
    public Transform wiggleBall;
    public SpriteRenderer blurryBallRenderer;
    public TrailRenderer trailRenderer;
    /// <summary>
    /// Along the normal path one phase flag is set at a time: isStarting during the arc,
    /// isLerpingToSpeed during the ramp, isMoving afterwards; every reset clears all three.
    /// </summary>
    private bool isMoving;
    private bool isStarting;
    private bool isLerpingToSpeed;
    /// <summary>
    /// Velocity saved by PauseBall for UnpauseBall; ResetBall and ResetSpecialBall zero it.
    /// </summary>
    public Vector2 prevVelocity;
    /// <summary>
    /// Velocity taken from the ball this duplicate came from; StartDuplicateBall applies it
    /// unchanged.
    /// </summary>
    public Vector2 duplicateVelocity;
    /// <summary>
    /// Height at activation; once the launched ball falls back below it, FixedUpdate ends the
    /// gravity arc.
    /// </summary>
    private float startYPos;
    /// <summary>
    /// Launch angle in degrees for special balls; StartSpecialBall acts only on 0, 90, 180 or 270.
    /// </summary>
    public int specialBallDir;
    private Sequence darknessBallSeq;

    void Awake()
    {
        ballCollider = GetComponent<Collider2D>();
        ballBody = GetComponent<Rigidbody2D>();
        blurryBallRenderer.enabled = false;
        trailRenderer = wiggleBall.GetComponent<TrailRenderer>();
        trailRenderer.sortingOrder = 3;

        if (startupMode == StartupMode.Awake)
        {
            ResetBall();
            // Integer Random.Range excludes its top, so x is a whole number from -5 to 5 and y
            // from 0 to 5; the position is set before ActivateBall runs 0.5 s later, so startYPos
            // records this height.
            transform.position = new Vector3(Random.Range(-5, 6), Random.Range(0, 6), 210f);
        }
    }

    void Start()
    {
        if (startupMode == StartupMode.Start)
        {
            ResetBall();
            transform.position = new Vector3(Random.Range(-5, 6), Random.Range(0, 6), 210f);
        }
    }

    void OnEnable()
    {
        if (startupMode == StartupMode.OnEnable)
        {
            ResetBall();
            transform.position = new Vector3(Random.Range(-5, 6), Random.Range(0, 6), 210f);
        }
    }

    void OnDisable()
    {
        // Drops a pending darkness restart and the darkness loop so neither acts on the disabled
        // ball.
        CancelInvoke("RestartDarknessBall");
        darknessBallSeq.Kill(false);
    }

    public void SpawnTeleport()
    {
        // The effect pops to 1.5, settles at 1.25, waits 0.5 s, shrinks to zero over 0.5 s and is
        // recycled, about 1.3 s in all.
        GameObject teleporthole = ObjectPool.instance.startupPools[66].prefab.Spawn(transform.position, Quaternion.identity);
        teleporthole.transform.localScale = Vector3.zero;
        Sequence tpSequence = DOTween.Sequence();
        tpSequence.Append(teleporthole.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.2f));
        tpSequence.Append(teleporthole.transform.DOScale(new Vector3(1.25f, 1.25f, 1.25f), 0.1f));
        tpSequence.Append(teleporthole.transform.DOScale(Vector3.zero, 0.5f).SetDelay(0.5f));
        tpSequence.Play().OnComplete(() =>
        {
            teleporthole.Recycle();
        });
    }

    public void ResetBall()
    {
        // Hidden at scale zero, kinematic and without a collider until the timed calls below, so
        // the ball neither moves nor collides while it appears; gravity 1 and mass 2 shape the arc
        // StartBall begins.
        transform.localScale = Vector3.zero;
        isMoving = false;
        isStarting = false;
        isLerpingToSpeed = false;
        ballBody.velocity = Vector2.zero;
        prevVelocity = Vector2.zero;
        ballCollider.enabled = false;
        ballBody.isKinematic = true;
        ballBody.gravityScale = 1;
        ballBody.mass = 2f;
        SetCollisionMode();
        // The scale-up in ActivateBall has a 0.2 s delay, so it runs from 0.7 s to 1.0 s and the
        // launch at 0.75 s happens while the ball is still growing.
        Invoke("ActivateBall", 0.5f);
        Invoke("StartBall", 0.75f);
    }

    public void ActivateBall()
    {
        // SetActive comes first because StartCoroutine below fails on an inactive GameObject.
        gameObject.SetActive(true);
        startYPos = transform.position.y;
        SpawnTeleport();
        transform.localScale = Vector3.zero;
        // Wrecking mode doubles both the target scale and the trail width (2 and 1.3 instead of 1
        // and 0.65).
        if (SingletonGO<GameManager>.Instance.isWreckingBall)
        {
            trailRenderer.startWidth = 1.3f;
            transform.DOScale(2f, 0.3f).SetDelay(0.2f);
        }
        else
        {
            trailRenderer.startWidth = 0.65f;
            transform.DOScale(1f, 0.3f).SetDelay(0.2f);
        }
        wiggleBall.transform.localPosition = Vector3.zero;
        StartCoroutine(Utilities.Wiggle(wiggleBall, wiggleBall.localPosition, 0.1f, 0.1f));
    }

    public void StartBall()
    {
        isStarting = true;
        ballBody.isKinematic = false;
        ballCollider.enabled = true;
        Vector3 dir = Vector3.zero;
        // A ball at x >= 0 is pushed up and slightly left, otherwise up and slightly right: left
        // turned by -75° about z is about (-0.26, 0.97), right turned by 75° about (0.26, 0.97);
        // the force is 800 times that unit vector.
        if (transform.position.x >= 0)
            dir = (Quaternion.AngleAxis(-75, Vector3.forward) * Vector3.left);
        else
            dir = (Quaternion.AngleAxis(75, Vector3.forward) * Vector3.right);
        ballBody.AddForce(dir * 800);
    }

    public void ResetSpecialBall(int specialDir)
    {
        // Gravity, mass and collision mode are left as they were; StartSpecialBall sets gravity 0
        // and mass 1 itself, so a special ball never takes the arc-and-ramp path.
        transform.localScale = Vector3.zero;
        isMoving = false;
        isStarting = false;
        isLerpingToSpeed = false;
        ballBody.velocity = Vector2.zero;
        prevVelocity = Vector2.zero;
        ballCollider.enabled = false;
        ballBody.isKinematic = true;
        specialBallDir = specialDir;
        Invoke("ActivateSpecialBall", 0.5f);
        Invoke("StartSpecialBall", 0.75f);
    }

    public void ActivateSpecialBall()
    {
        gameObject.SetActive(true);
        startYPos = transform.position.y;
        // Only the upward special ball (angle 0) gets the teleport effect.
        if (specialBallDir == 0)
        {
            SpawnTeleport();
        }
        transform.localScale = Vector3.zero;
        if (SingletonGO<GameManager>.Instance.isWreckingBall)
        {
            trailRenderer.startWidth = 1.3f;
            transform.DOScale(2f, 0.3f).SetDelay(0.2f);
        }
        else
        {
            trailRenderer.startWidth = 0.65f;
            transform.DOScale(1f, 0.3f).SetDelay(0.2f);
        }
        wiggleBall.transform.localPosition = Vector3.zero;
        StartCoroutine(Utilities.Wiggle(wiggleBall, wiggleBall.localPosition, 0.1f, 0.1f));
    }

    public void StartSpecialBall()
    {
        ballBody.gravityScale = 0f;
        ballBody.mass = 1f;
        ballBody.isKinematic = false;
        ballCollider.enabled = true;
        Vector3 dir = Vector3.zero;
        // AngleAxis(0) is the identity rotation, so the four cases are plain up, right, down and
        // left; any other angle leaves dir zero and no force is applied.
        if (specialBallDir == 0)
            dir = (Quaternion.AngleAxis(0, Vector3.forward) * Vector3.up);
        if (specialBallDir == 90)
            dir = (Quaternion.AngleAxis(0, Vector3.forward) * Vector3.right);
        if (specialBallDir == 180)
            dir = (Quaternion.AngleAxis(0, Vector3.forward) * Vector3.down);
        if (specialBallDir == 270)
            dir = (Quaternion.AngleAxis(0, Vector3.forward) * Vector3.left);
        ballBody.AddForce(dir * 800);
        isMoving = true;
    }

    void SpecialBallMoving()
    {
        isMoving = true;
    }

    public void ResetDuplicateBall(Vector2 collideBallVelocity)
    {
        // The whole launch runs at once with no timers, so the copy appears at full size already
        // moving; velocity, gravity and mass are not cleared here because StartDuplicateBall
        // overwrites them.
        transform.localScale = Vector3.zero;
        isMoving = false;
        isStarting = false;
        isLerpingToSpeed = false;
        ballCollider.enabled = false;
        ballBody.isKinematic = true;
        duplicateVelocity = collideBallVelocity;
        SetCollisionMode();
        ActivateDuplicateBall();
    }

    public void ActivateDuplicateBall()
    {
        gameObject.SetActive(true);
        startYPos = transform.position.y;
        transform.localScale = Vector3.zero;
        if (SingletonGO<GameManager>.Instance.isWreckingBall)
        {
            transform.localScale = new Vector3(2, 2, 2);
            trailRenderer.startWidth = 1.3f;
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
            trailRenderer.startWidth = 0.65f;
        }
        StartDuplicateBall();
        wiggleBall.transform.localPosition = Vector3.zero;
        StartCoroutine(Utilities.Wiggle(wiggleBall, wiggleBall.localPosition, 0.1f, 0.1f));
    }

    public void StartDuplicateBall()
    {
        ballBody.gravityScale = 0f;
        ballBody.mass = 1f;
        ballBody.isKinematic = false;
        ballCollider.enabled = true;
        ballBody.velocity = duplicateVelocity;
        isMoving = true;
    }

    void FixedUpdate()
    {
        if (isStarting)
        {
            // Gravity stops and mass drops to 1 as soon as the ball falls back under its
            // activation height, so the launch arc is a single rise and fall.
            if (transform.position.y < startYPos)
            {
                ballBody.gravityScale = 0f;
                ballBody.mass = 1f;
                isStarting = false;
                isLerpingToSpeed = true;
            }
        }

        if (isLerpingToSpeed)
        {
            // The ramp adds 1 per physics step until the speed exceeds ballSpeed. With ballSpeed
            // 10 and a speed of 6.4, it goes 7.4, 8.4, 9.4, 10.4; on that fourth step the ramp
            // ends and the isMoving block below trims 10.4 to exactly 10 in the same step.
            float vel = ballBody.velocity.magnitude;
            if (vel < SingletonGO<BallManager>.Instance.ballSpeed)
            {
                vel += 1;
            }
            ballBody.velocity = ballBody.velocity.normalized * vel;
            if (vel > SingletonGO<BallManager>.Instance.ballSpeed)
            {
                isLerpingToSpeed = false;
                isMoving = true;
            }
        }

        if (isMoving)
        {
            // Direction comes from physics bounces, but the magnitude is reset to ballSpeed every
            // physics step, so a change to BallManager.ballSpeed takes effect at once.
            ballBody.velocity = ballBody.velocity.normalized * SingletonGO<BallManager>.Instance.ballSpeed;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Any contact during the arc or ramp jumps straight to constant speed, so the ball drops
        // gravity on its first hit.
        if (isStarting || isLerpingToSpeed)
        {
            ballBody.gravityScale = 0f;
            ballBody.mass = 1f;
            isStarting = false;
            isLerpingToSpeed = false;
            isMoving = true;
        }

        // Only layer-8 colliders with no physics material trigger the nudge, particles, score,
        // sound and darkness reveal; layer-8 colliders with a material get none of this.
        if (collision.gameObject.layer == 8 && collision.collider.sharedMaterial == null)
        {
            CheckBallVelocityVector();
            ActivateWallParticle(collision.gameObject.name);
            SingletonGO<GameManager>.Instance.AddScore();
            SingletonGO<GameManager>.Instance.CheckActivateTetris();
            SingletonGO<GameManager>.Instance.CountFrenzy();
            if (SingletonGO<GameManager>.Instance.gameState == GameManager.GameState.Game)
            {
                // Sound plays only in the Game state, while the score and other GameManager calls
                // run in any state.
                SingletonGO<SoundManager>.Instance.PlaySound(SingletonGO<SoundManager>.Instance.wallHit, 0.7f);
            }
            if (SingletonGO<GameManager>.Instance.isDarkness)
            {
                ShowDarknessBall();
            }
        }
    }

    void ActivateWallParticle(string collisionName)
    {
        // The shared wall particle moves to the ball's x and y, keeps its own z, and is turned by
        // the wall's name.
        SingletonGO<GameManager>.Instance.wallParticle.transform.position =
            new Vector3(transform.position.x, transform.position.y, SingletonGO<GameManager>.Instance.wallParticle.transform.position.z);

        // The name checks are not exclusive, so a name holding several of the words takes the last
        // match: Right over Left over Top over Bottom.
        if (collisionName.Contains("Bottom"))
        {
            SingletonGO<GameManager>.Instance.wallParticle.transform.localRotation = Quaternion.Euler(new Vector3(-90, 0, 0));
        }
        if (collisionName.Contains("Top"))
        {
            SingletonGO<GameManager>.Instance.wallParticle.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
        }
        if (collisionName.Contains("Left"))
        {
            SingletonGO<GameManager>.Instance.wallParticle.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
        }
        if (collisionName.Contains("Right"))
        {
            SingletonGO<GameManager>.Instance.wallParticle.transform.localRotation = Quaternion.Euler(new Vector3(0, -90, 0));
        }
        // Emission speed follows the ball: ballSpeed 12 gives 8.
        SingletonGO<GameManager>.Instance.wallParticle.startSpeed = SingletonGO<BallManager>.Instance.ballSpeed / 1.5f;
        SingletonGO<GameManager>.Instance.wallParticle.Play();
    }

    private void CheckBallVelocityVector()
    {
        // Nudges a direction whose normalised x or y lies between -0.3 and 0.3 but is not zero, by
        // adding or subtracting 0.1 on each axis. Each branch builds from normBallVel taken here,
        // while later branches test the updated velocity, so a later match replaces an earlier
        // one. Example: (0.98, 0.2) becomes (0.88, 0.3), normalised y about 0.32. The result is
        // near unit length, and FixedUpdate rescales it to ballSpeed while isMoving is set.
        Vector2 normBallVel = ballBody.velocity.normalized;
        if (ballBody.velocity.normalized.y > 0)
        {
            if (ballBody.velocity.normalized.y < 0.3f)
            {
                ballBody.velocity = new Vector2(normBallVel.x - 0.1f, normBallVel.y + 0.1f);
            }
        }
        if (ballBody.velocity.normalized.y < 0)
        {
            if (ballBody.velocity.normalized.y > -0.3f)
            {
                ballBody.velocity = new Vector2(normBallVel.x + 0.1f, normBallVel.y - 0.1f);
            }
        }
        if (ballBody.velocity.normalized.x > 0)
        {
            if (ballBody.velocity.normalized.x < 0.3f)
            {
                ballBody.velocity = new Vector2(normBallVel.x + 0.1f, normBallVel.y - 0.1f);
            }
        }
        if (ballBody.velocity.normalized.x < 0)
        {
            if (ballBody.velocity.normalized.x > -0.3f)
            {
                ballBody.velocity = new Vector2(normBallVel.x - 0.1f, normBallVel.y + 0.1f);
            }
        }
    }

    public void PauseBall()
    {
        // UnpauseBall restores this velocity but sets only FreezeRotation, whatever the
        // constraints were before the pause; without a prior pause it applies zero after a reset.
        prevVelocity = ballBody.velocity;
        ballBody.constraints = RigidbodyConstraints2D.FreezeAll;
    }

    public void UnpauseBall()
    {
        ballBody.constraints = RigidbodyConstraints2D.FreezeRotation;
        ballBody.velocity = prevVelocity;
    }


    public void SetCollisionMode()
    {
        // Continuous detection catches contacts a fast ball could skip between steps under
        // Discrete; the mode is set only on ResetBall and ResetDuplicateBall, so balls already in
        // play keep theirs until reset.
        if (SingletonGO<GameManager>.Instance.isFrenzy)
        {
            ballBody.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        }
        else
        {
            ballBody.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
        }
    }

    public void ActivateWreckingBall()
    {
        Sequence ballWreckingSeq = DOTween.Sequence();
        // Overshoots to 2.5 over 0.3 s, then settles at 2 over 0.2 s, with the same trail width as
        // a wrecking-mode ActivateBall.
        ballWreckingSeq.Append(transform.DOScale(2.5f, 0.3f));
        ballWreckingSeq.Append(transform.DOScale(2f, 0.2f));
        wiggleBall.GetComponent<TrailRenderer>().startWidth = 1.3f;
    }

    public void DisableWreckingBall()
    {
        transform.DOScale(1f, 0.5f);
        wiggleBall.GetComponent<TrailRenderer>().startWidth = 0.65f;
    }

    public void ActivateDarknessBall()
    {
        blurryBallRenderer.enabled = true;
        // The blurry sprite gets this tint at alpha 0; its r, g and b are read while building the
        // sequence below, so only alpha is tweened.
        blurryBallRenderer.color = new Color32(72, 221, 104, 0);
        darknessBallSeq = DOTween.Sequence();
        // Both sprites fade out over 0.15 s, stay hidden 1 s and fade back over 0.15 s; Yoyo with
        // -1 loops plays this back and forth without end, so the ball shows only around each turn.
        darknessBallSeq.Append(wiggleBall.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 0), 0.15f));
        darknessBallSeq.Join(blurryBallRenderer.DOColor(new Color(blurryBallRenderer.color.r, blurryBallRenderer.color.g, blurryBallRenderer.color.b, 0), 0.15f));
        darknessBallSeq.AppendInterval(1);
        darknessBallSeq.Append(wiggleBall.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 1), 0.15f));
        darknessBallSeq.Join(blurryBallRenderer.DOColor(new Color(blurryBallRenderer.color.r, blurryBallRenderer.color.g, blurryBallRenderer.color.b, 1), 0.15f));
        darknessBallSeq.Play().SetLoops(-1, LoopType.Yoyo);
        wiggleBall.GetComponent<TrailRenderer>().enabled = false;
    }

    void ShowDarknessBall()
    {
        // The loop is paused and both sprites shown fully; the restart is rescheduled on every
        // hit, so hits under 0.25 s apart keep the ball visible until 0.25 s after the last one.
        darknessBallSeq.Pause();
        wiggleBall.GetComponent<SpriteRenderer>().color = Color.white;
        blurryBallRenderer.color = new Color32(72, 221, 104, 255);
        CancelInvoke("RestartDarknessBall");
        Invoke("RestartDarknessBall", 0.25f);
    }

    void RestartDarknessBall()
    {
        // Restart replays the loop from its start, fading out again; it is skipped if darkness
        // ended meanwhile.
        if (SingletonGO<GameManager>.Instance.isDarkness)
            darknessBallSeq.Restart();
    }

    public void DisableDarknessBall()
    {
        // The sequence is killed, not paused, so the next ActivateDarknessBall builds a new one.
        darknessBallSeq.Kill(false);
        wiggleBall.GetComponent<SpriteRenderer>().color = Color.white;
        wiggleBall.GetComponent<TrailRenderer>().enabled = true;
        blurryBallRenderer.enabled = false;
    }
}
