/*
 * Drives a ranged enemy that keeps its distance: each frame it flees nearby enemies fed in by the
 * radar through AddEnemy and RemoveEnemy, or steers relative to its target, with a timed random
 * walk taking priority, and it fires on a period while walking. Hits reduce curLifes; death swaps
 * to the death animation and deals one explosion hit to a player in range with no wall between.
 * Rebirth reruns Init, which resets health and timers and empties the enemy list, then rescans for
 * the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sweety : Enemy
{
    [Space(6)]
    [Header("Sweety properties:")]
    [Tooltip("Макс. расстояние, на котором Сахарок может стрелять.")]
    public float maxShotDistance = 10f;
    [Tooltip("Минимальное расстояние до игрока, на котором держится Сахарок.")]
    public float minPlayerDistance = 10f;
    [Tooltip("Минимальное расстояние до других врагов, на котором держится Сахарок.")]
    public float minEnemyDistance = 8f;
    [Tooltip("Периодичность выстрела.")]
    public float shotDuration = .5f;
    [Tooltip("Время свободной прогулки в указанную сторону.")]
    public float rWalkDuration = 2f;

    //Префаб пули, а также ее следующий конечный объект (следующий конечный объект - персонаж ГГ)
    [Space(6)]
    public EnemyBullet bulletPref;
    public Transform muzzle;

    public PlayerRadar playerRadar;

    [Header("Explosion props:")]
    public LayerMask explosionVictim;
    public float explosionRadius;
    public int explosionDamage;

    [Space(6)]
    public SweetyAnimControl anim;

    public SweetyWeapon weapon;
    public LayerMask wallMask;


    [Space(6)]
    public AudioClip deathSFX;
    public AudioClip hitSFX;
    public AudioClip shotSFX;

    /// <summary>
    /// shotTimer counts toward shotDuration between shots, walkTimer toward rWalkDuration while
    /// isWalkingRandom holds, and deltaTime caches Time.deltaTime once per Update for the helpers.
    /// </summary>
    float shotTimer;
    float walkTimer;
    float deltaTime;
    bool isWalkingRandom;
    Vector3 direction;

    Rigidbody rb;
    /// <summary>
    /// Transforms of enemies currently inside the radar sphere; entries become null once destroyed
    /// and are purged by CleanerWork.
    /// </summary>
    List<Transform> enemies;

    void Awake()
    {
        Init();
    }

    /// <summary>
    /// Shared by Awake and Rebirth, so a reborn Sweety starts with full health, zeroed timers and
    /// an empty enemy list.
    /// </summary>
    void Init()
    {
        lifes = GetLifes();
        curLifes = lifes;
        shotTimer = 0f;
        walkTimer = 0f;
        isWalkingRandom = false;
        rb = GetComponent<Rigidbody>();
        enemies = new List<Transform>();
    }

    /// <summary>
    /// Health scales with level, counting level 1 as zero: baseHP*1.5 plus 15% of baseHP per level
    /// above 1, e.g. level 3 gives 150 + 15*2 = 180; without LevelConfigMan initialized it is 150.
    /// </summary>
    int GetLifes()
    {
        int baseHP = 100;
        int level = 0;
        if (LevelConfigMan.isInitialized)
        {
            level = Mathf.Max(LevelConfigMan.instance.getLevel() - 1, 0);
        }

        float curHP = baseHP * 1.5f + baseHP * .15f * level;
        return Mathf.RoundToInt(curHP);
    }

    void Update()
    {
        if (!CanDoAnything()) return;
        
        deltaTime = Time.deltaTime;

        //Immitation of breking
        if (rb.velocity.magnitude > 0f)
        {
            // Halving the velocity every frame makes any physics push fade out quickly instead of
            // carrying on.
            rb.velocity *= .5f;
        }
        
        // Without a target the Sweety only finishes a random walk or flees nearby enemies; the
        // result of CheckEnemyDistance is ignored because the frame ends either way.
        if (target == null)
        {
            //Если еще идет развед., то через нее и решаемся
            if (isWalkingRandom)
            {
                WalkRandom();
                return;
            }
            else
            {
                //Нет цели, значит пойдем куда глаза глядят
                CheckEnemyDistance();
            }
            return;
        }

        //У нас есть цель - проверяет препятствия
        if (isWalkingRandom)
        {
            // An active random walk keeps priority over new decisions until rWalkDuration has
            // passed.
            WalkRandom();
            return;
        }

        // Fleeing a nearby enemy starts a random walk, so the player check waits until that walk
        // ends.
        if (CheckEnemyDistance())
        {
            //Догоняем врагов
            return;
        }
        //Ок - расчитываем расстояние до игрока
        CheckPlayerDistance();
        // CheckPlayerDistance has just set direction or started a random walk, and Walk moves and
        // shoots along it in this same frame.
        Walk();
    }

    bool CanDoAnything()
    {
        if (!isAlive)
            return false;

        return true;
    }

    /// <summary>
    /// Called from the radar's trigger enter and exit; Add appends without a duplicate check and
    /// Remove drops the first matching entry.
    /// </summary>
    public void AddEnemy(Transform enemy)
    {
        enemies.Add(enemy);
    }

    public void RemoveEnemy(Transform enemy)
    {
        enemies.Remove(enemy);
    }

    /// <summary>
    /// Finds the nearest living tracked enemy; if it is within minEnemyDistance, sets direction
    /// away from it and starts a random walk, returning true. The start value 999 makes an empty
    /// list fail the distance test and return false.
    /// </summary>
    bool CheckEnemyDistance()
    {
        //Попробуем очистить массив
        CleanerWork();

        float d = 999;
        float curD = 0;
        Transform final = null;

        for (int x = 0; x < enemies.Count; x++)
        {
            curD = Vector3.Distance(rb.position, enemies[x].position);
            if (!enemies[x].GetComponent<Enemy>().isDead && curD < d)
            {
                d = curD;
                final = enemies[x];
            }
        }

        //Слишком далеки
        if (d > minEnemyDistance)
        {
            return false;
        }
        //Блин, мы не нашли не одного врага - выходим
        if (final == null)
        {
            return false;
        }

        //Есть опащность - значит пробуем идти в правильную сторону
        float randomAngle = Random.Range(-90f, 90f);
        // rb.position - final.position points away from the enemy; turning it about the y axis by
        // at most 90° either way leaves no component toward the enemy.
        direction = Quaternion.Euler(0, randomAngle, 0) * (rb.position - final.position);
        direction = direction.normalized;

        StartWalk();

        return true;
    }

    /// <summary>
    /// На случай, если враг будет уничтожен.
    /// </summary>
    void CleanerWork()
    {
        // Restarts the scan after each RemoveAt so shifting indices never skip an entry; destroyed
        // Unity objects compare equal to null, which is what this catches.
        bool cleaning = true;
        while (cleaning)
        {
            cleaning = false;
            for (int x = 0; x < enemies.Count; x++)
            {
                if (enemies[x] == null)
                {
                    enemies.RemoveAt(x);
                    cleaning = true;
                    break;//Убираем врага и начинаем сначала
                }
            }
        }
    }

    /// <summary>
    /// Начинает отход от персонажа.
    /// </summary>
    void StartWalk()
    {
        isWalkingRandom = true;
        walkTimer = 0f;
    }

    /// <summary>
    /// Walks along the fixed direction until walkTimer reaches rWalkDuration; the frame that ends
    /// the walk does not move.
    /// </summary>
    void WalkRandom()
    {
        walkTimer += deltaTime;
        if (walkTimer >= rWalkDuration)
        {
            //Таймер вышел - отходы закончени
            isWalkingRandom = false;
            return;
        }

        Walk();
    }

    /// <summary>
    /// Rotation and the walk animation still play when a wall within 1.5 units along direction
    /// blocks the move.
    /// </summary>
    void Walk()
    {
        shotTimer += deltaTime;
        if (shotTimer >= shotDuration)
        {
            Shot();
        }

        Rotate();
        anim.PlayWalk();

        if (IsWallThere(direction, 1.5f))
        {
            return;
        }

        //Непосредственное движение
        rb.MovePosition(rb.position + direction.normalized * speed * deltaTime);
    }

    /// <summary>
    /// Проверяет, не подошли ли враги близко к ГГ.
    /// </summary>
    void CheckPlayerDistance()
    {
        // Closer than minPlayerDistance: head away from the player within ±90° and start a random
        // walk. Otherwise head toward the player with up to 45° of random deviation, chosen anew
        // every frame.
        if (target == null)
            return;

        if (Vector3.Distance(target.position, rb.position) < minPlayerDistance)
        {
            //Нужно отойти - но куда?
            float randomAngle = Random.Range(-90f, 90f);
            direction = Quaternion.Euler(0, randomAngle, 0) * (rb.position - target.position);
            direction = direction.normalized;
            //Направляем к выбранному направлению
            StartWalk();
        }
        else
        {
            //Значит ок - продолжаем идти в сторону игрока
            float randomAngle = Random.Range(-45f, 45f);
            direction = Quaternion.Euler(0, randomAngle, 0) * (target.position - rb.position);
            direction = direction.normalized;
        }
    }

    /// <summary>
    /// Производит выстрел.
    /// </summary>
    public void Shot()
    {
        if (target == null)
            return;

        // Out of range returns before shotTimer is reset, so Walk retries every frame until the
        // target is in range; past this point the timer resets even when a wall or SaveMeSystem
        // then blocks the shot, so the next try waits a full shotDuration.
        if (Vector3.Distance(target.position, rb.position) > maxShotDistance)
        {
            //Слишком далеко, не будем стрелять
            return;
        }

        //Сбрасываем таймер на следующий выстрел
        shotTimer = 0f;

        //Расчитываем направление пули
        Vector3 shotDir = target.position - muzzle.position;

        //Проверяем, есть ли стены на пути к цели
        //Если да - пуля врезается в стену, так что нет никакого смысла в выстреле
        if (IsWallThere(shotDir) || SaveMeSystem.isActive)
            return;
        //Если нет стен - создаем пулю
        EnemyBullet newBullet = Instantiate(bulletPref);
        newBullet.Shot(shotDir, muzzle.position);
        anim.PlayAttack();
        PlaySFX(shotSFX);
    }

    /// <summary>
    /// Производит пробный Rotate()
    /// </summary>
    void Rotate()
    {
        // Faces the target by the sign of its x offset when one exists, otherwise the walking
        // direction; zero counts as right.
        if (target != null)
        {
            if ((target.position - rb.position).x < 0f)
            {
                anim.TurnLeft();
                return;
            }
            anim.TurnRight();
            return;
        }

        //Слежение по направлению
        if (direction.x < 0f)
        {
            anim.TurnLeft();
            return;
        }
        anim.TurnRight();
    }

    /// <summary>
    /// Ignores hits once dead; the base class is told first, and dropping to zero or below goes
    /// straight to Death without the hit animation or sound.
    /// </summary>
    public override void Hit(int damage, BulletType type)
    {
        if (isDead)
        {
            //Already death
            return;
        }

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
        Explosion();
        PlaySFX(deathSFX);
    }

    /// <summary>
    /// Checks colliders on explosionVictim within explosionRadius; the first Player-tagged one with
    /// a Control in its parents and no wall on the line to it takes explosionDamage, then the
    /// method returns, so at most one hit lands.
    /// </summary>
    void Explosion()
    {
        Collider[] overActiveColls = Physics.OverlapSphere(rb.position, explosionRadius, explosionVictim.value);
        foreach (Collider col in overActiveColls)
        {
            if (col.CompareTag("Player"))
            {
                Control player = col.GetComponentInParent<Control>();
                if (player == null)
                    continue;

                //Совпала по тэгу
                Vector3 playerPos = player.transform.position;
                // Flattening to the Sweety's height keeps the wall ray horizontal.
                playerPos.y = rb.position.y;
                Vector3 playerDir = (playerPos - rb.position).normalized;
                float playerDistance = Vector3.Distance(rb.position, playerPos);

                if (!IsWallThere(playerDir, playerDistance))
                {
                    player.Hit(explosionDamage);
                    return;
                }
            }
        }
    }

    public override void Rebirth()
    {
        base.Rebirth();
        // Init recreates the enemy list, so enemies already inside the radar are not tracked again
        // until they re-enter it; Scan lets the target be found again.
        Init();

        anim.PlayRebirth();

        //Используем радар игрока еще раз, чтобы объект засек убитый враг или нет
        playerRadar.Scan();
    }

    public override void SetTarget(Transform _target)
    {
        base.SetTarget(_target);
        // Also hands the target to the weapon so the gun aims at it.
        weapon.SetTarget(_target);
    }

    /// <summary>
    /// Casts from the transform along _direction for _distance against wallMask; used for the
    /// 1.5-unit move check and the explosion line of sight.
    /// </summary>
    bool IsWallThere(Vector3 _direction, float _distance)
    {
        if (Physics.Raycast(transform.position, _direction, _distance, wallMask.value))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shot overload: casts from the muzzle only as far as the target, so walls behind the target
    /// do not count; with no target it reports no wall.
    /// </summary>
    bool IsWallThere(Vector3 _direction)
    {
        if (target == null)
            return false;

        float d = Vector3.Distance(target.position, muzzle.position);
        if (Physics.Raycast(muzzle.position, _direction, d, wallMask.value))
        {
            return true;
        }
        return false;
    }
}
