/*
 * Charging enemy run as a timed state machine. When first given a target it faces it and turns
 * aggressive, then runs straight to where the target stood, brakes, idles, walks in a random open
 * direction, and turns aggressive again. Coroutines started by name time each phase, while
 * FixedUpdate moves the body according to the isRunning, isBraking and isWalking flags. When the
 * target is behind a wall, or no walk direction is free, it falls back to idle. Health scales with
 * the level, and death stops all movement and disables the component until Rebirth.
 */
using Quasatec;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Unicorn : Enemy
{
    [Space(6)]
    public float idleStateDuration = 2f;
    [Space(6)]
    public float aggressiveStateDuration = 1.5f;
    [Space(6)]
    public float brakingDuration = 1f;
    public float brakingSpeed = 1f;
    [Space(6)]
    public float walkingDuration = 1f;
    public float walkSpeed = 1f;
    [Space(6)]
    public float distanceToStop = 0.5f;
    public float runSpeed = 1f;
    [Space(6)]
    [Header("Unicorn properties:")]
    public LayerMask wallMask;

    /// <summary>
    /// Movement flags read in FixedUpdate; ResetMoving clears all three together.
    /// </summary>
    private bool isRunning;
    private bool isBraking;
    private bool isWalking;
    private bool sawPlayer;
    private Transform myTransform;
    private Rigidbody rb;
    /// <summary>
    /// Target position when the run started, at the unicorn's own height. The run ends near this
    /// point, not at the target's current position.
    /// </summary>
    private Vector3 targetPoint;
    /// <summary>
    /// Shared by every movement and set anew at the start of each aggressive, walk and run phase.
    /// </summary>
    private Vector3 direction;
    private UnicornAnimator anim;
    private UnicornSFX unicornSFX;

    private void Start()
    {
        Init();
    }

    private void Init()
    {
        anim = GetComponentInChildren<UnicornAnimator>();
        unicornSFX = GetComponentInChildren<UnicornSFX>();
        myTransform = transform;
        rb = GetComponent<Rigidbody>();
        lifes = GetLifes();
        curLifes = lifes;
    }
    /// <summary>
    /// levelNumber is the level minus 1 and never below 0, and health is 200 plus 20 per
    /// levelNumber. Level 1 gives 200 and level 6 gives 300.
    /// </summary>
    private int GetLifes()
    {
        int defaultLifes = 100;
        int levelNumber = 0;
        if(LevelConfigMan.isInitialized)
        {
            levelNumber = Mathf.Max(LevelConfigMan.instance.getLevel() - 1, 0);
        }
        return Mathf.RoundToInt(defaultLifes * 2f + defaultLifes * 0.2f * levelNumber);
    }
    public override void SetTarget(Transform _target)
    {
        // Only the first target received while alive starts the charge cycle; later calls are
        // ignored while a target is held.
        if (target == null && isAlive)
        {
            SetTargetImmediately(_target);
            StartAggressiveState();
        }
    }

    #region Aggressive State

    private void StartAggressiveState()
    {
        // A zero vector means the target is behind a wall, and DoesNotSeePlayer then switches to
        // idle.
        direction = GetTargetDirection();
        if (DoesNotSeePlayer(direction))
        {
            return;
        }
        // The aggressive sound plays only on the first sighting; Reset clears the flag on death.
        if(!sawPlayer)
        {
            unicornSFX.PlayAggressive();
            sawPlayer = true;
        }
        RotateModel(direction);
        isWalking = false;
        anim.PlayAggressive();
        StartCoroutine("AggressiveState");
    }

    #endregion

    #region Target/direction calculations
    private Vector3 GetTargetDirection()
    {
        Vector3 dir = GetTargetProjection() - myTransform.position;
        if (IsWallThere(dir, dir.magnitude))
        {
            return Vector3.zero;
        }
        return dir;
    }

    /// <summary>
    /// The lazy Init covers calls, such as SetTarget, that arrive before Start has run.
    /// </summary>
    private Vector3 GetTargetProjection()
    {
        if(myTransform == null)
        {
            Init();
        }
        Vector3 point = target.position;
        point.y = myTransform.position.y;
        return point;
    }
    private bool IsWallThere(Vector3 dir, float distance)
    {
        // Uses a sphere of radius 0.2, so a gap narrower than that counts as blocked even where a
        // thin ray would pass.
        return Physics.SphereCast(myTransform.position, 0.2f, dir, out RaycastHit hit, distance, wallMask.value);
    }
    /// <summary>
    /// A zero direction covers both a hidden target and having no free walk direction. Either way
    /// idle is started here, so callers only need to return.
    /// </summary>
    private bool DoesNotSeePlayer(Vector3 dir)
    {
        bool rez = dir == Vector3.zero;
        if(rez)
        {
            StartIdleState();
        }
        return rez;
    }
    #endregion

    #region Idle State

    /// <summary>
    /// Stopping all coroutines first means only the idle timer is left running.
    /// </summary>
    private void StartIdleState()
    {
        ResetMoving();
        unicornSFX.StopRun();
        anim.PlayIdle();
        StartCoroutine("IdleState");
    }
    /// <summary>
    /// Idle, walk, aggressive and braking each wait a set time and hand over to the next phase.
    /// Running has no timer and ends only when FixedUpdate reaches the point.
    /// </summary>
    private IEnumerator IdleState()
    {
        yield return new WaitForSeconds(idleStateDuration);
        StartWalkState();
    }

    #endregion

    #region Walk State

    private void StartWalkState()
    {
        direction = GetRandomDirection();
        if (DoesNotSeePlayer(direction))
        {
            return;
        }
        RotateModel(direction);
        isWalking = true;
        anim.PlayWalk();
        StartCoroutine("Walk");
    }

    private Vector3 GetRandomDirection()
    {
        List<Vector3> available = GetAvailableDirections();
        if(available.Count == 0)
        {
            return Vector3.zero;
        }
        int index = Random.Range(0, available.Count);
        return available[index];
    }

    /// <summary>
    /// Keeps each of the eight directions that has no wall within 4 units.
    /// </summary>
    private List<Vector3> GetAvailableDirections()
    {
        Vector3[] all = Directions.EightDirections;
        List<Vector3> available = new List<Vector3>();
        foreach (Vector3 dir in all)
        {
            if(!IsWallThere(dir, 4))
            {
                available.Add(dir);
            }
        }
        return available;
    }
    /// <summary>
    /// Only the sign of x picks the facing, so a direction with x of 0 faces right.
    /// </summary>
    private void RotateModel(Vector3 _direction)
    {
        if(_direction.x < 0)
        {
            anim.TurnLeft();
        }
        else
        {
            anim.TurnRight();
        }
    }
    private IEnumerator Walk()
    {
        yield return new WaitForSeconds(walkingDuration);
        StartAggressiveState();
    }

    #endregion

    #region Run State

    private IEnumerator AggressiveState()
    {
        yield return new WaitForSeconds(aggressiveStateDuration);
        StartRunningState();
    }
    private void StartRunningState()
    {
        direction = GetTargetDirection();
        if (DoesNotSeePlayer(direction))
        {
            return;
        }
        targetPoint = GetTargetProjection();
        RotateModel(direction);
        anim.PlayRun();
        unicornSFX.PlayRun();
        isRunning = true;
    }

    #endregion

    #region FixedUpdate

    private void FixedUpdate()
    {
        if (isRunning)
        {
            Run();
        }
        if (isBraking)
        {
            BrakingMove();
        }
        if (isWalking)
        {
            WalkingMove();
        }
    }
    #endregion

    #region Run Move

    private void Run()
    {
        Move(runSpeed);
        if (CloseToPoint())
        {
            StartBrakingState();
        }
    }

    private void Move(float _speed)
    {
        // Moves the body directly by speed times the fixed step on each physics step: with
        // runSpeed 1 and a 0.02 s step it covers 0.02 units.
        rb.position = rb.position + direction.normalized * Time.fixedDeltaTime * _speed;
    }
    private bool CloseToPoint()
    {
        // Both points share the unicorn's height, so this is a horizontal distance.
        return Vector3.Distance(myTransform.position, targetPoint) < distanceToStop;
    }

    #endregion

    #region Braking State

    private void StartBrakingState()
    {
        anim.PlayBraking();
        unicornSFX.StopRun();
        unicornSFX.PlayBraking();
        isRunning = false;
        isBraking = true;
        StartCoroutine("Braking");
    }
    private IEnumerator Braking()
    {
        yield return new WaitForSeconds(brakingDuration);
        StartIdleState();
    }
    private void BrakingMove()
    {
        // A wall within 0.5 units ends braking early: the braking timer is cancelled and idle
        // starts, which clears isBraking.
        if (IsWallThere(direction, 0.5f))
        {
            StopBraking();
        }
        Move(brakingSpeed);
    }
    private void StopBraking()
    {
        StopCoroutine("Braking");
        StartIdleState();
    }

    #endregion

    #region Walk Moving
    private void WalkingMove()
    {
        if(IsWallThere(direction, 0.5f))
        {
            StopWalking();
        }
        Move(walkSpeed);
    }
    private void StopWalking()
    {
        StopCoroutine("Walk");
        StartIdleState();
    }

    #endregion

    #region Hit, Death/Rebirth Methods

    /// <summary>
    /// Damage counts only while alive. At zero or below the unicorn dies; otherwise it plays the
    /// hit animation and shows remaining health.
    /// </summary>
    public override void Hit(int damage, BulletType type)
    {
        if(isAlive)
        {
            curLifes -= damage;
            if (curLifes <= 0)
            {
                Death();
            }
            else
            {
                anim.PlayHit();
                ShowLifes();
            }
        }
    }


    public override void Death()
    {
        base.Death();
        unicornSFX.StopRun();
        anim.PlayDeath();
        unicornSFX.PlayDeath();
        // Stops every coroutine and movement flag so no pending phase restarts motion after death.
        Reset();
        this.enabled = false;
    }
    private void Reset()
    {
        ResetMoving();
        sawPlayer = false;
    }
    private void ResetMoving()
    {
        StopAllCoroutines();
        isWalking = false;
        isRunning = false;
        isBraking = false;
    }
    public override void Rebirth()
    {
        base.Rebirth();
        this.enabled = true;
        anim.ResetAllAnimations();
        GetComponentInChildren<PlayerRadar>().Scan();
    }

    #endregion

    /// <summary>
    /// Touching any collider that has a Wall component cuts the current phase short and returns to
    /// idle.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.GetComponent<Wall>())
        {
            StartIdleState();
        }
    }
}
