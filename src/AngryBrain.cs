/*
 * An enemy that each frame walks straight at its target, and once within minMoveDistance backs off
 * along a randomly turned direction for randomWalkTime seconds before chasing again. A shared
 * timer drives shooting in both modes: every shootingPeriod seconds, if the target is nearer than
 * maxShotDistance, Attack turns the sprite and starts the attack animation. The bullet itself is
 * spawned later by Shot, which an animation event calls. Health is scaled by game level on Awake,
 * and hits, death and rebirth drive the matching animations and sounds.
 */
using UnityEngine;

public class AngryBrain : Enemy
{
    [Space(10)]

    [Tooltip("Прицел. Должен быть в области пасти тихоходки.")]
    public Transform muzzle;

    [Tooltip("Префаб для пули.")]
    public EnemyBullet bulletPref;

    [Tooltip("Контроллер анимаций.")]
    public MobAnimControl anim;

    [Tooltip("Радар игрока.")]
    public PlayerRadar playerRadar;

    [Header("Angry Brain properties:")]
    [Tooltip("Макс. дистанция, на которой тихоходка может стрелять.")]
    public float maxShotDistance = 20f;

    [Tooltip("Минимальная дистанция до игрока, на этой дистанции тихоходка старается отойти подальше.")]
    public float minMoveDistance = 10f;

    [Tooltip("Периодичность стрельбы.")]
    public float shootingPeriod = 2f;

    [Tooltip("Время для рандомной ходьбы в противоположную сторону от игрока.")]
    public float randomWalkTime = 2f;

    [Space(6)]
    public LayerMask wallMask;

    [Space(6)]
    public AudioClip deathSFX;
    public AudioClip hitSFX;
    public AudioClip shotSFX;

    private Transform myTransform;
    private Rigidbody rb;

    private Vector3 direction;

    private bool isRandomWalk = false;

    private float distance;
    private float timer;
    private float rWalkTimer;
    private float deltaTime;

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        lifes = GetLifes();

        curLifes = lifes;

        myTransform = transform;
        rb = GetComponent<Rigidbody>();

        timer = 0f;
        rWalkTimer = 0f;
    }

    /// <summary>
    /// Base 100 times 1.5, plus 15 for each level above the first. With no level config or at level
    /// 1 this gives 150; at level 3 the level term is 2, giving 150 + 30 = 180.
    /// </summary>
    private int GetLifes()
    {
        int lifes = 100;

        int level = 0;
        if (LevelConfigMan.isInitialized)
        {
            level = Mathf.Max(LevelConfigMan.instance.getLevel() - 1, 0);
        }

        return Mathf.RoundToInt((lifes * 1.5f) + (lifes * 0.15f * level));
    }

    private void Update()
    {
        if (CanMove() == false)
            return;

        deltaTime = Time.deltaTime;

        // Velocity is zeroed every frame, so the only motion comes from MovePosition in Move.
        rb.velocity = Vector3.zero;

        // While backing off, distance is not recomputed, so ShotTimer keeps using the distance
        // measured on the frame the random walk began.
        if(isRandomWalk)
        {
            RandomWalk();
            return;
        }

        distance = Vector3.Distance(target.position, myTransform.position);

        // StartRandomWalk only picks the direction and sets the flag; no move happens on this
        // frame.
        if (distance <= minMoveDistance)
            StartRandomWalk();
        else
            Walk();
    }

    private bool CanMove()
    {
        if (target == null)
            return false;

        if (!isAlive)
            return false;

        return true;
    }

    private void StartRandomWalk()
    {
        Vector3 normalDirection = target.position - myTransform.position;

        float randomAngle = Random.Range(-90f, 90f);
        // Negating the vector points away from the target, and a yaw of up to 90 degrees either
        // way keeps it on the far side. For example, with the target on +x and a 45 degree yaw,
        // (-1,0,0) becomes about (-0.71,0,0.71), still moving away along x. Move later flattens y.
        direction = (Quaternion.Euler(0, randomAngle, 0) * -normalDirection).normalized;

        isRandomWalk = true;

        rWalkTimer = 0f;
    }

    private void RandomWalk()
    {
        rWalkTimer += deltaTime;

        // The flag clears once time is up, but this frame still moves. The next Update then
        // chases, or picks a fresh direction if the target is still too close.
        if (rWalkTimer >= randomWalkTime)
            isRandomWalk = false;

        ShotTimer();
        Move();
    }

    private void Walk()
    {
        ShotTimer();

        direction = target.position - myTransform.position;
        Move();
    }

    public override void Move()
    {
        direction.y = 0f;

        Rotate();

        anim.PlayWalk();

        // Normalizing after y is flattened makes speed units per second on the ground plane,
        // whatever the distance to the target.
        rb.MovePosition(rb.position + direction.normalized * speed * deltaTime);
    }

    private void ShotTimer()
    {
        timer += deltaTime;

        // The timer resets when the period elapses even if the target is out of range. An
        // out-of-range shot is therefore skipped for a whole period rather than fired on the first
        // frame the target comes in range.
        if (timer >= shootingPeriod)
        {
            if (distance < maxShotDistance)
            {
                Attack();
            }

            timer = 0f;
            return;
        }
    }

    public override void Attack()
    {
        // This local vector only feeds the wall check; Rotate reads the direction field, which
        // holds the last movement direction.
        Vector3 direction = target.position - muzzle.position;

        if (IsWallThere(direction))
            return;

        if (SaveMeSystem.isActive)
            return;

        Rotate();

        anim.PlayAttack();
    }

    /// <summary>
    /// Reached through AngryBrainAnimTrigger.ShotEvent from the attack animation. It re-checks
    /// target because Death may have cleared it since Attack. Clearing isRandomWalk ends any
    /// backing-off early.
    /// </summary>
    public void Shot()
    {
        if (target == null)
            return;

        EnemyBullet bullet = Instantiate(bulletPref);

        direction = target.position - muzzle.position;

        bullet.Shot(direction, muzzle.position);

        isRandomWalk = false;

        PlaySFX(shotSFX);
    }

    private void Rotate()
    {
        // Only the sign of x matters; exactly zero counts as right.
        if (direction.x < 0f)
            anim.TurnLeft();
        else
            anim.TurnRight();
    }

    public override void Hit(int damage, BulletType type)
    {
        if (isDead)
            return;

        // The base two-argument Hit is empty, so all damage is applied here; the isDead guard
        // keeps Death from running twice.
        base.Hit(damage, type);
        curLifes -= damage;

        if (curLifes <= 0)
        {
            Death();
            return;
        }

        anim.PlayHit();
        PlaySFX(hitSFX);
        ShowLifes();
    }

    public override void Death()
    {
        base.Death();

        anim.PlayDeath();

        PlaySFX(deathSFX);
    }

    public override void Rebirth()
    {
        base.Rebirth();

        anim.PlayRebirth();

        playerRadar.Scan();
    }

    /// <summary>
    /// Casts from the body, not the muzzle, and only as far as the body-to-target distance, so
    /// walls behind the target are ignored.
    /// </summary>
    private bool IsWallThere(Vector3 direction)
    {
        if (target == null)
            return false;

        float distanceBetween = Vector3.Distance(target.position, myTransform.position);

        if (Physics.Raycast(myTransform.position, direction, distanceBetween, wallMask.value))
            return true;

        return false;
    }

    /// <summary>
    /// Casts from the object's position for the given length; true when any collider on wallMask is
    /// hit.
    /// </summary>
    private bool IsWallThere(Vector3 _direction, float _distance)
    {
        if (Physics.Raycast(transform.position, _direction, _distance, wallMask.value))
            return true;

        return false;
    }
}
