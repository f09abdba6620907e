using UnityEngine;

public class Slowboat : Enemy
{
    [Header("Slowboat properties:")]
    [Tooltip("Макс. дистанция, на которой тихоходка может стрелять.")]
    public float maxShotDistance = 20f;
    [Tooltip("Минимальная дистанция до игрока, на этой дистанции тихоходка старается отойти подальше.")]
    public float minMoveDistance = 10f;
    [Space(10)]
    [Tooltip("Прицел. Должен быть в области пасти тихоходки.")]
    public Transform muzzle;
    [Tooltip("Префаб для пули.")]
    public EnemyBullet bulletPref;
    [Tooltip("Периодичность стрельбы.")]
    public float shootingPeriod = 2f;
    [Tooltip("Время для рандомной ходьбы в противоположную сторону от игрока.")]
    public float randomWalkTime = 2f;
    [Tooltip("Контроллер анимаций.")]
    public MobAnimControl anim;
    [Tooltip("Радар игрока.")]
    public PlayerRadar playerRadar;
    // Маска стен.
    [Space(6)]
    public LayerMask wallMask;
    // Звук смерти.
    [Space(6)]
    public AudioClip deathSFX;
    // Звук выстрела.
    public AudioClip shotSFX;

    // Ссылка на трансформ.
    private Transform myTransform;
    // Ссылка на рб.
    private Rigidbody rb;
    // Вектор направления.
    private Vector3 direction;
    // Индикатор можно ли играеть рандомную ходьбу.
    private bool isRandomWalk;
    // Индикатор атакует ли тихоходка.
    private bool isAttacking;
    // Оставшаяся дистанция до игрока.
    private float distance;
    // Переменная для хранения затраченного времени между выстрелами.
    private float timer;
    // Переменная для хранения текущего затраченного времени на рандомную ходьбу.
    private float rWalkTimer;
    // Переменная для хранения времени кадра.
    private float deltaTime;
    // Переменнзая для хранения времени, которое проходит рандомная ходьба.
    private float rWalkTime;


    void Awake()
    {
        Init();
    }

    // ИНИЦИАЛИЗАЦИЯ.

    private void Init()
    {
        lifes = GetLifes();
        curLifes = lifes;

        myTransform = transform;
        rb = GetComponent<Rigidbody>();

        timer = 0;
        rWalkTimer = 0;
    }

    private int GetLifes()
    {
        int basicLifes = 100;
        int level = 0;

        if (LevelConfigMan.isInitialized)
            level = Mathf.Max(LevelConfigMan.instance.getLevel() - 1, 0);

        return Mathf.RoundToInt(basicLifes + basicLifes * 0.1f * level);
    }


    void Update()
    {
        // Выполняем код только.если можно ходить:
        if (!CanWalk()) return;

        deltaTime = Time.deltaTime;

        rb.velocity = Vector3.zero;

        // Если играем рандомную ходьбу, то выполняем только метод ходьбы и выходим из цикла:
        if (isRandomWalk)
        {
            RandomWalk();
            return;
        }

        // Вычисляем дистанцию до игрока:
        distance = Vector3.Distance(target.position, myTransform.position);

        // Если дисатанция до игрока минимальна, то запускаем рандомную ходьбу.
        if (distance <= minMoveDistance)
        {
            StartRandomWalk();
            return;
        }

        // Идем в сторону игрока.
        Walk();
    }

    // Метод определяет можно ли двигаться и атаковать
    private bool CanWalk()
    {
        return target != null && !isAttacking && isAlive;
    }

    // Метод запуска рандомной ходьбы.
    private void StartRandomWalk()
    {
        Vector3 dir = target.position - myTransform.position;
        float rNum = Random.Range(-45f, 45f);

        direction = Quaternion.Euler(0f, rNum, 0f) * -dir;
        direction = direction.normalized;

        isRandomWalk = true;

        rWalkTime = Mathf.Max(0f, Random.Range(randomWalkTime - 1f, randomWalkTime + 1f));
        rWalkTimer = 0;
    }

    // Метод рандомной ходьбы.
    private void RandomWalk()
    {
        rWalkTimer += deltaTime;

        if (rWalkTimer >= rWalkTime) isRandomWalk = false;

        ShotTimer();
        Move();
    }

    // Метод ходьбы к игроку.
    private void Walk()
    {
        ShotTimer();

        direction = target.position - myTransform.position;
        Move();
    }

    // Переопределенный метод ходьбы.
    public override void Move()
    {
        direction.y = 0f;

        Rotate();
        if (speed != 0) anim.PlayWalk();

        rb.MovePosition(rb.position + direction.normalized * speed * deltaTime);
    }

    // Метод выстрела по периодичности/таймеру.
    private void ShotTimer()
    {
        timer += deltaTime;
        if (timer >= shootingPeriod)
        {
            if (distance < maxShotDistance && !SaveMeSystem.isActive) Attack();

            timer = 0;
        }
        else return;
    }

    // Метод атаки (Вызывает анимацию выстрела, не делает сам выстрел.).
    public override void Attack()
    {
        direction = target.position - muzzle.position;

        if (IsWallThere(direction)) return;

        Rotate();
        anim.PlayAttack();
        isAttacking = true;
    }

    // Метод выстрела.
    public void Shot()
    {
        EnemyBullet bullet = Instantiate(bulletPref);

        direction = target.position - muzzle.position;

        bullet.Shot(direction, muzzle.position);
        PlaySFX(shotSFX);
    }

    // Метод сброса атаки.
    public void ResetAttack()
    {
        isAttacking = false;
    }

    // Метод поворота.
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
            ShowLifes();
        }
    }

    public override void Death()
    {
        base.Death();

        anim.PlayDeath();
        PlaySFX(deathSFX);
    }


    // Переопределенный метод восстановления жизней при обнаружении игрока.
    public override void Rebirth()
    {
        base.Rebirth();

        anim.PlayRebirth();
        isAttacking = false;

        playerRadar.Scan();
    }


    // Метод для проверки, произойдет ли атака вслепую (за стену).
    private bool IsWallThere(Vector3 direction)
    {
        if (target == null) return false;

        float dist = Vector3.Distance(target.position, muzzle.position);
        if (Physics.Raycast(muzzle.position, direction, dist, wallMask.value)) return true;

        return false;
    }
}
