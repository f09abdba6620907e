using UnityEngine;

public class Slytherin : Enemy
{
    // Маска стен.
    [Header("Slytherin properties:")]
    public LayerMask wallMask;
    // Пуля слизерина. Пасть слизерина служит её спавном при выстреле.
    public EnemyBullet bulletPref;
    public Transform muzzle;
    // Ссылка на радар игрока.
    public PlayerRadar playerRadar;
    [Space(6)]
    // Звук смерти.
    public AudioClip deathSFX;
    public AudioClip hitSFX;
    // Полный список состояний, в которых может находиться слизерин, в редакторе.
    // Состояния назначаются в редакторе, а также по ходу выполнения кода.
    // Каждое состояние имеет свой собственный скрипт.
    [Space(6)]
    [Header("Slytherin states\t:")]
    public SlytherinState idleState;
    public SlytherinState walkingState;
    public SlytherinState shootingState;
    public SlytherinState hideState;
    public SlytherinState walkingUndergroundState;
    public SlytherinState showingState;
    public SlytherinState restingState;
    // Свойство для хранения ссылки на рб слизерина.
    public Rigidbody rigidbody { get; private set; }
    // Свойство для хранения ссылки на контроллер анимации слизерина.
    public SlytherinAnimController animController { get; private set; }
    // Текущее состояние.
    private SlytherinState currentState;
    // Предыдущее состояние.
    private SlytherinState previousState;


    void Awake()
    {
        Init();
        TurnOffAllStates();
    }

    // ИНИЦИАЛИЗАЦИЯ.

    private void Init()
    {
        rigidbody = GetComponent<Rigidbody>();
        animController = GetComponentInChildren<SlytherinAnimController>();

        lifes = GetLifes();
        curLifes = lifes;
    }

    private int GetLifes()
    {
        int basicLifes = 100;
        int level = 0;

        if (LevelConfigMan.isInitialized)
            level = Mathf.Max(LevelConfigMan.instance.getLevel() - 1, 0);

        return Mathf.RoundToInt(basicLifes * 1.5f + basicLifes * 0.15f * level);
    }


    // Этот метод выключает все состояния при старте.
    private void TurnOffAllStates()
    {
        idleState.SetActive(false);
        walkingState.SetActive(false);
        shootingState.SetActive(false);
        hideState.SetActive(false);
        walkingUndergroundState.SetActive(false);
        showingState.SetActive(false);
        restingState.SetActive(false);
    }

    private void Start()
    {
        SetState(idleState);
    }


    // Стандартный метод для назначения состояний каждому слизерину.
    public void SetState(SlytherinState newState)
    {
        TurnOffAllStates();

        previousState = currentState;                   // назначаем предыдущее состояние.
        currentState = newState;                        // назначаем текущее состояние.
        currentState.Setup(this);                       // инициализируем это состояние на слизерине, передав его.
        currentState.PlayState();                       // запускаем выполнение кода этого состояния.
    }

    // Назначает состояние стрельбы.
    public void SetShootingState()
    {
        SetState(shootingState);
    }

    // Вызывается, когда заканчиваются все выстрелы. Нужен для того, чтобы слизерен скрывался под землю или выполнял
    // всплытие (смотря какое состояние отработало перед состоянием стрельбы).
    public void ShootingIsOver()
    {
        // Если перед состоянием стрельбы происходила ходьба, то Скрываем + отрабатываем событие скрытия.
        if (previousState == walkingState)
        {
            SetState(hideState);
            return;
        }

        // Если перед состоянием стрельбы происходило всплытие, то каждое состояние меняется буквально за 1 кадр:
        // показался -> тут же состояние стрельбы -> выстрелил -> тут же обратно в норму (спрятался).
        if (previousState == showingState)
        {
            SetState(restingState);
            return;
        }
    }

    // Назначает состояние ходьбы под землей.
    public void SetWalkingUndergroundState()
    {
        SetState(walkingUndergroundState);
    }

    // Назначает состояние всплытия.
    public void SetShowingState()
    {
        SetState(showingState);
    }

    // назначает состояние нормальной ходьбы.
    public void SetWalkingState()
    {
        SetState(walkingState);
    }


    // Метод, который запускается каждый раз, когда где-либо происходит тригер анимации (SlytherinAnimTrigger.cs).
    public void StateTriggered()
    {
        // Вызываем метод оработки события AnimTriggered() для текущего состояния, только если состояние активно для этого слизерина.
        if (currentState != null)
            currentState.AnimTriggered();
    }


    // Перезаписываем родительский метод SetTarget для того чтобы добавить выполнение кода срабатывания
    // только при начале ходьбы (состояния walking) или продолжения ходьбы (состояния walking underground).
    public override void SetTarget(Transform _target)
    {
        if (!isAlive) return;

        SetTargetImmediately(_target);

        float delay = Random.Range(0f, 0.8f);
        Invoke("ReactDelay", delay);
    }

    // Назначает состояние ходьбы после случайной задержки реакции на игрока.
    private void ReactDelay()
    {
        SetState(walkingState);
    }

    // Метод, вычисляющий нормализованный вектор (направление) до игрока. 
    public Vector3 GetDirectionNormalized()
    {
        return (target.position - rigidbody.position).normalized;
    }

    // Метод, вычисляющий вектор направления до игрока с учетом пасти слизерина.
    public Vector3 GetDirectionMuzzleNormalized()
    {
        if (target) return (target.position - muzzle.position).normalized;
        else return Vector3.zero;
    }


    // Метод получения урона от игрока.
    public override void Hit(int damage, BulletType type)
    {
        // Отнимаем жизни
        Hit(damage);

        //  Если слизерен жив после выстрела, то останавливаем выполнение кода всех состояний
        // и воспроизодвим анимацию получения урона. При мертвом слизерине мы не можем выполнить этот код.
        if (isAlive)
        {
            TurnOffAllStates();            // Выключаем выполнение всех состояний.
            currentState = null;                    // Назначаем текущее состояние пустым.

            animController.ResetAllTriggers();      // Сбрасываем все активные тригеры.
            animController.Hit();                   // Воспроизводим анимацию получения урона.

            PlaySFX(hitSFX);
        }
    }

    // Перегружаем метод получения урона с задержкой, так как эти коллайдеры "can trigger",
    // а иначе мы получим двойной урон. При способности слизерена наносить урон игроку, метод Hit() будет вызван 2 раза:
    // 1) При вызове тригера в HitBox
    // 2) При столкновении в SolidCollider.
    public override void HitDelay(int damage, float delay, BulletType type)
    {
        if (!hitBoxCollider.enabled || !solidCollider.enabled) return;
        base.HitDelay(damage, delay, type);
    }

    // Метод обработки смерти слизерена.
    public override void Death()
    {
        base.Death();
        CancelInvoke("ReactDelay");                    // Отменяем запланированную реакцию на игрока.

        animController.Death();                        // Воспроизводим анимацию смерти
        PlaySFX(deathSFX);

        TurnOffAllStates();
    }


    // Метод воскрешения слизерена.
    public override void Rebirth()
    {
        base.Rebirth();     // Запускаем родительский метод.
        Init();               // Запускаем метод инициализации для дополнительной настройки, необходимой для каждого слизерена
                            // после воскрехения.

        playerRadar.Scan();

        animController.Rebirth();       // Запускаем необходимую анимацию.
        SetState(restingState);            // Назначаем состояние отдыха без выполнения каких либо действий.
    }
}
