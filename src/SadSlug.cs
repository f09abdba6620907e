using System.Collections.Generic;
using UnityEngine;

public class SadSlug : Enemy
{
    // Время перезарядки скилла возрождения.
    public float rebirtCooldown = 3f;

    // Параметры отвечающие за ходьбу от игрока.
    public float rWalkTimer = 2f;
    // Параметры отвечающие за рандомную ходьбу по горизонтали.
    public float minWalkDistance = 5f;
    public float maxWalkDistance = 10f;
    // Минимальная дистанция до игрока, при этом грустный слизняк начинает ходить от него.
    [Header("Sad Slug properties:")]
    public float minPlayerDistance;
    // На какой дистанции слизняк остановится от трупа.
    public float stopCorpDistance = 1f;

    // Дистанция на которой можно оживлять мертвых врагов.
    public float rebirthRadius;
    [Tooltip("Радар игрока.")]
    public PlayerRadar playerRadar;
    // Ссылка на аниматор.
    [Space(6)]
    public SadSlugAnimControl anim;
    // Звук оживления врагов.
    [Space(6)]
    public AudioClip rebirthSFX;
    // Звук смерти.
    public AudioClip deathSFX;
    // Звук получения урона.
    public AudioClip hitSFX;

    // Переменная для хранения текущих затраченных время (в процессе ходьбы).
    private float timer;
    // Переменная для хранения оставшейся дистанций до игрока.
    private float distance;
    // Переменная для хранения дистанции ходьбы.
    private float walkDistance;
    // Переменная для хранения текущей пройденной дистанции.
    private float curWalkDistance;
    // Переменная для хранения времени кадрра.
    private float deltaTime;
    // Переменная для хранения таймера отката от скилла.
    private float rebirthTimer;

    // Индикатор ходим ли мы от игрока.
    private bool isWalkingFromPlayer;
    // Индикатор ходим ли рандомно по горизонтали.
    private bool isWalkingRandom;
    // Индикатор находится ли слизняк в процесе скилла.
    private bool isCasting;

    // Ссылка на рб.
    private Rigidbody rb;
    // Ссылка на список врагов.
    private List<Enemy> enemies;
    // Вектор направления.
    private Vector3 direction;
    // Ссылка на трупа врага.
    private Transform corpsTarget;


    void Awake()
    {
        Init();
    }


    // ИНИЦИАЛИЗАЦИЯ.

    private void Init()
    {
        lifes = GetLifes();
        curLifes = lifes;

        enemies = new List<Enemy>();
        rb = GetComponent<Rigidbody>();

        timer = 0;
        distance = 0;

        isWalkingFromPlayer = false;
        isWalkingRandom = false;
        isCasting = false;
    }

    private int GetLifes()
    {
        int basicLifes = 100;
        int level = 0;

        if (LevelConfigMan.isInitialized)
            level = Mathf.Max(LevelConfigMan.instance.getLevel() - 1, 0);

        return Mathf.RoundToInt(basicLifes * 2f + basicLifes * 0.2f * level);
    }

    
    void Update()
    {
        // Если мы можем ходить/двигаться - выполняем код, иначе пропускаем цикл обновления.
        if (!CanDoAnithing()) return;

        deltaTime = Time.deltaTime;

        rb.velocity = Vector3.zero;

        // Если игрок и труп пропали, то начинаем ходить рандомно по горизонтали.
        if (target == null && corpsTarget == null)
        {
            if (!isWalkingRandom) StartHorizontalRandomWalk();
            HorizontalWalk();
        }

        // Если есть хоть один труп врага:
        if (EnemyCorpsIsExist())
        {
            // Ищем ближайщий доступный мертвый труп.
            FindNearestCorp();

            // Если найден труп, то подходим к нему.
            if (corpsTarget != null)
            {
                WalkToCorp();
                return;
            }
        }

        // Выполнаяем код, только если игрок жив:
        if (target == null) return;

        // Вычисляем растояние до игрока.
        distance = Vector3.Distance(rb.position, target.position);

        // Если игрок подошел и дистания минимальна, то двигаемся от игрока.
        if (distance < minPlayerDistance && !isWalkingFromPlayer) StartWalkFromPlayer();

        // Выполняем код движения следря от игрока.
        if (isWalkingFromPlayer)
        {
            WalkFromPlayer();
            return;
        }

        // Иначе всегда ходим рандомно по горизонтали.
        if (!isWalkingRandom) StartHorizontalRandomWalk();

        HorizontalWalk();
    }

    // Может ли грустный слизняк сейчас двигаться.
    private bool CanDoAnithing()
    {
        return isAlive && !isCasting;
    }

    // Ищет труп врага в списке.
    private bool EnemyCorpsIsExist()
    {
        for (int i = 0; i < enemies.Count; i++)
        {
            if (enemies[i].isDead) return true;
        }

        corpsTarget = null;
        return false;
    }

    // Метод запускает ходьбу по горизонтали в определенном направлении.
    private void StartHorizontalRandomWalk()
    {
        walkDistance = Random.Range(minWalkDistance, maxWalkDistance);

        Vector3 direct = Vector3.zero;
        if (Random.Range(0, 2) == 0) direct = Vector3.left;
        else direct = Vector3.right;

        bool isWall = IsThereWall(direct);
        if (isWall)
        {
            direct = -direct;

            bool isWallAgain = IsThereWall(direct);
            if (isWallAgain) return;
        }

        direction = direct;
        curWalkDistance = 0;

        isWalkingRandom = true;
        isWalkingFromPlayer = false;
    }


    // Определяет, есть ли стены в определенном направлении.
    private bool IsThereWall(Vector3 dir)
    {
        bool wall = Physics.Raycast(rb.position, dir, walkDistance, Wall.maskValue);


        if (wall) return true;
        else return false;
    }

    // Метод ходьбы по горизонтали.
    private void HorizontalWalk()
    {
        if (direction == Vector3.zero) return;

        float offSet = speed * deltaTime;
        curWalkDistance += offSet;

        if (curWalkDistance >= walkDistance)
        {
            isWalkingRandom = false;
            anim.PlayIdle();
            return;
        }

        Walk();
    }

    // Метод ходьбы к трупу.
    private void WalkToCorp()
    {
        if (corpsTarget == null) return;

        if (Vector3.Distance(corpsTarget.position, rb.position) >= stopCorpDistance)
        {
            direction = (corpsTarget.position - rb.position);
            Walk();
        }
        else
        {
            anim.PlayIdle();

            rebirthTimer -= Time.deltaTime;
            if (rebirthTimer <= 0) UseAbility();
        }
    }

    // Метод для поиска трупа, который находится ближе всего.
    private void FindNearestCorp()
    {
        corpsTarget = null;
        float minDistance = float.MaxValue;

        for (int i = 0; i < enemies.Count; i++)
        {
            if (!enemies[i].isDead || IsWallThere(enemies[i].transform)) continue;

            float trgDist = Vector3.Distance(enemies[i].transform.position, rb.position);
            if (trgDist <= minDistance)
            {
                minDistance = trgDist;
                corpsTarget = enemies[i].transform;
            }
        }
    }

    // Метод использования скилла.
    private void UseAbility()
    {
        rebirthTimer = rebirtCooldown;

        isCasting = true;
        Rotate();
        anim.PlayAttack();
    }

    // Вызывается аниматором, когда происходит оживление врагов.
    public void RebirthSkill()
    {
        if (enemies.Count > 0) PlaySFX(rebirthSFX);

        foreach (Enemy enemy in enemies)
        {
            if (enemy.isDead && 
                Vector3.Distance(rb.position, enemy.transform.position) <= rebirthRadius)
                enemy.Rebirth();
        }

        corpsTarget = null;
    }

    // Вызывается аниматором по завершению каста скилла.
    public void CastIsOver()
    {
        isCasting = false;
    }


    // Метод начала движения от игрока.
    private void StartWalkFromPlayer()
    {
        if (target == null) return;

        timer = 0;

        float randomYAngel = Random.Range(-90f, 90f);

        direction = Quaternion.Euler(0f, randomYAngel, 0f) * (rb.position - target.position);

        isWalkingFromPlayer = true;
        isWalkingRandom = false;
    }

    // Метод движения от игрока.
    private void WalkFromPlayer()
    {
        timer += deltaTime;

        if (timer >= rWalkTimer)
        {
            isWalkingFromPlayer = false;
            anim.PlayIdle();
            return;
        }

        Walk();
    }

    // Метод ходьбы для ситуаций с разворотом целоиком в одном метода.
    private void Walk()
    {
        rb.MovePosition(rb.position + direction.normalized * speed * deltaTime);

        Rotate();
        anim.PlayWalk();
    }

    // Тригер поворота.
    private void Rotate()
    {
        if (direction.x < 0) anim.TurnLeft();
        else anim.TurnRight();
    }

    // Метод, который отнимает жизни при получении урона.
    public override void Hit(int damage, BulletType type)
    {
        if (isDead) return;

        base.Hit(damage, type);

        curLifes -= damage;

        if (curLifes <= 0) Death();
        else
        {
            anim.PlayHit();
            PlaySFX(hitSFX);

            ShowLifes();
        }
    }

    public override void Death()
    {
        base.Death();

        anim.PlayDeath();
        PlaySFX(deathSFX);
    }


    // Метод добавления врага в список.
    public void AddEnemy(Enemy enemy)
    {
        enemies.Add(enemy);
    }

    // Метод изъятия врага из списка.
    public void RemoveEnemy(Enemy enemy)
    {
        enemies.Remove(enemy);
    }

    // Метод для проверки, есть ли стена на определенной дистанции в напрвлении цели.
    private bool IsWallThere(Transform trg)
    {
        float dist = Vector3.Distance(trg.position, rb.position);
        Vector3 dir = trg.position - rb.position;

        bool wall = Physics.Raycast(rb.position, dir, dist, Wall.maskValue);

        if (wall) return true;
        else return false;
    }


    // Переопределенный метод восстановления жизней при обнаружении игрока.
    public override void Rebirth()
    {
        base.Rebirth();

        isWalkingFromPlayer = false;
        isWalkingRandom = false;
        isCasting = false;

        curLifes = lifes;
        anim.PlayRebirth();

        playerRadar.Scan();
    }
}
