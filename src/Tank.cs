using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tank : Enemy
{
    [Space(10)]
    [Header("Tank properties")]
    [Tooltip("Макс. дистанция, на которой тихоходка может стрелять.")]
    public float maxShotDistance = 20f;
    [Tooltip("Минимальная дистанция до игрока, на этой дистанции тихоходка старается отойти подальше.")]
    public float minMoveDistance = 10f;
    [Tooltip("Периодичность стрельбы.")]
    public float shootingPeriod = 2f;
    [Tooltip("Ширина коридора (гор. и верт.). Когда ГГ входит в коридор, враг двигается.")]
    public float corridorWidth = 3f;
    [Tooltip("При выстреле минами персонаж проверяет расстояние до стен - это максимально доступное расточние..")]
    public float maxMineDistance = 20f;

    //Прицел
    [Space(10)]
    [Tooltip("Прицел. Должен быть в области пасти тихоходки.")]
    public Transform muzzle;
    //Префаб пули
    [Tooltip("Префаб для пули.")]
    public EnemyBullet bulletPref;
    //Радар
    [Tooltip("Радар игрока.")]
    public PlayerRadar playerRadar;
    //Стены
    [Space(10)]
    public LayerMask wallMask;

    [Space(6)]
    public float minWalkDistance = 5f;
    public float maxWalkDistance = 10f;

    public TankMine minePref;

    [Space(6)]
    [Tooltip("Контроллер анимаций.")]
    public MobAnimControl anim;

    [Space(6)]
    public AudioClip deathSFX;
    public AudioClip hitSFX;

    //Аэр стайл coding coming up!
    Transform myTransform;

    Vector3 moveDirection;
    Rigidbody rb;


    //Таймер для задержки
    float timer;
    float deltaTime;

    //Половина ширины коридора
    float halfCor;
    float walkDistance; //The distance on wich the MOB will walking at once
    float curWalkDistance;
    bool isMoving;
    bool isAttacking;


    void Awake()
    {
        Init();
    }

    void Init()
    {
        lifes = GetLifes();
        curLifes = lifes;
        myTransform = transform;
        rb = GetComponent<Rigidbody>();
        timer = 0f;
        halfCor = corridorWidth / 2f;
        isMoving = false;
        isAttacking = false;
    }

    int GetLifes()
    {
        int baseHP = 100;
        int level = 0;
        if (LevelConfigMan.isInitialized)
        {
            level = Mathf.Max(LevelConfigMan.instance.getLevel() - 1, 0);
        }

        float curHP = baseHP * 3f + baseHP * .3f * level;
        return Mathf.RoundToInt(curHP);
    }

    void Update()
    {
        if (!CanDoAnything())
            return;

        deltaTime = Time.deltaTime;
        rb.velocity = Vector3.zero;

        //У нас есть таймер (задержка между выстрелами)
        ShotTimer();

        //Если тихоходка двигается, то оно в приоритете
        if (isMoving)
        {
            Move();
            return;
        }

        //Проверяем попадание на корректировку
        CheckCorridor();

    }

    bool CanDoAnything()
    {
        if (target == null)
            return false;

        if (!isAlive)
            return false;

        if (isAttacking)
            return false;

        return true;
    }

    /// <summary>
    /// Метод реализует задержку и стрельбу.
    /// </summary>
    void ShotTimer()
    {
        timer += deltaTime;
        if (timer >= shootingPeriod)
        {
            //Пришло время для выстрела!
            //Если на расстоянии выстрела, стреляем!
            if (Vector3.Distance(target.position, myTransform.position) < maxShotDistance)
            {
                //У нас уже есть позиция цели, выстрелим на основе последнего расположения игрока
                Attack();
            }
            timer = 0f;
        }
    }

    /// <summary>
    /// Двигаем тихоходку, пока таймер не кончится.
    /// </summary>
    public override void Move()
    {
        Rotate();
        anim.PlayWalk();
        float step = speed * deltaTime;
        curWalkDistance += step;

       if (curWalkDistance > walkDistance)
        {
            //Таймер вышел - остановимся,
            //так как враг мог уже подойти к стене, и может уже ударится в нее
            curWalkDistance = 0f;
            isMoving = false;
            anim.PlayIdle();
            return;
        }

        //Непосредственно перемещение
        rb.MovePosition(rb.position + moveDirection.normalized * step);
    }

    /// <summary>
    /// Проверяет коридор, и если ГГ идет по коридору, то он не стреляет.
    /// </summary>
    void CheckCorridor()
    {
        bool vertCor = false;
        bool horCor = false;

        if ((target.position.x > myTransform.position.x - halfCor) && (target.position.x < myTransform.position.x + halfCor))
        {
            horCor = true;
        }
        if ((target.position.z > myTransform.position.z - halfCor) && (target.position.z < myTransform.position.z + halfCor))
        {
            vertCor = true;
        }

        MakeDecision(horCor, vertCor);
    }

    void MakeDecision(bool moveHorizontal, bool moveVertical)
    {
        if (!moveHorizontal && !moveVertical)
        {
            //Корридоров не обнаружено
            return;
        }

        if (moveHorizontal && moveVertical)
        {
            //Создание случая - выбор между двумя сторонами
            if (Random.Range(0, 2) == 0)
            {
                //Начинает двигаться гор
                moveHorizontal = false;
            }
            else
            {
                //Начинает движенье вер
                moveVertical = false;
            }
        }

        walkDistance = Random.Range(minWalkDistance, maxWalkDistance);

        if (moveHorizontal && !moveVertical)
        {
            StartMoveHorizontal();
        }
        else if (!moveHorizontal && moveVertical)
        {
            StartMoveVertical();
        }
    }

    void StartMoveHorizontal()
    {
        bool left = true;
        bool right = true;

        RaycastHit rh;

        if (Physics.Raycast(myTransform.position, Vector3.left, out rh, maxWalkDistance, wallMask.value))
        {
            if (rh.distance < minWalkDistance)
            {
                left = false;
            }
            else
            {
                //Let's random this distance a little bit through the walls
                walkDistance = Random.Range(minWalkDistance, rh.distance - 2f);
            }
        }
        float leftWalkDistance = walkDistance;
        if (Physics.Raycast(myTransform.position, Vector3.right, out rh, maxWalkDistance, wallMask.value))
        {
            if (rh.distance < minWalkDistance)
            {
                right = false;
            }
            else
            {
                //Let's random this distance a little bit through the walls
                walkDistance = Random.Range(minWalkDistance, rh.distance - 2f);
            }
        }

        if (!left && !right)
        {
            //Доступных путей не обнаружено - оставляем все без изменений = не двигаем
            isMoving = false;
            return;
        }

        if (left && right)
        {
            //Выбираем рандомное направление
            left = Random.Range(0, 2) == 0;
            right = !left;
        }

        if (left)
        {
            moveDirection = Vector3.left;
            walkDistance = leftWalkDistance;
        }
        else if (right)
        {
            moveDirection = Vector3.right;
        }

        isMoving = true;
    }

    void StartMoveVertical()
    {
        bool top = true;
        bool bottom = true;

        RaycastHit rh;

        if (Physics.Raycast(myTransform.position, Vector3.forward, out rh, maxWalkDistance, wallMask.value))
        {
            if (rh.distance < minWalkDistance + 2f)
            {
                top = false;
            }
            else
            {
                //Let's random this distance a little bit through the walls
                walkDistance = Random.Range(minWalkDistance, rh.distance - 2f);
            }
        }
        float topWalkDistance = walkDistance;
        if (Physics.Raycast(myTransform.position, Vector3.back, out rh, maxWalkDistance, wallMask.value))
        {
            if (rh.distance < minWalkDistance + 2f)
            {
                bottom = false;
            }
            else
            {
                //Let's random this distance a little bit through the walls
                walkDistance = Random.Range(minWalkDistance, rh.distance - 2f);
            }
        }

        if (!top && !bottom)
        {
            //Доступных путей не обнаружено - оставляем все без изменений = не двигаем
            isMoving = false;
            return;
        }

        if (top && bottom)
        {
            //Выбираем рандомное направление
            top = Random.Range(0, 2) == 0;
            bottom = !top;
        }

        if (top)
        {
            moveDirection = Vector3.forward;
            walkDistance = topWalkDistance;
        }
        else if (bottom)
        {
            moveDirection = Vector3.back;
        }

        isMoving = true;
    }

    public override void Attack()
    {        
        Vector3 walkDirection = moveDirection;
        moveDirection = target.position - muzzle.position;
        Rotate();

        if (IsWallThere(moveDirection) || SaveMeSystem.isActive)
        {
            //Я не хочу стрелять в стены :/
            moveDirection = walkDirection;
            return;
        }

        anim.PlayAttack();
        StartCoroutine(nameof(AttackAsync));
    }

    IEnumerator AttackAsync()
    {
        isAttacking = true;
        yield return new WaitForSeconds((anim as TankAnimController).GetAttackTIme());
        isAttacking = false;
    }

    /// <summary>
    /// Vesh' animaciyu
    /// </summary>
    void Rotate()
    {
        if (moveDirection.x < 0f)
        {
            //Left
            anim.TurnLeft();
            return;
        }

        //Right        
        anim.TurnRight();
    }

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

        //Управление анимацией
        anim.PlayHit();
        PlaySFX(hitSFX);
        ShowLifes();
    }

    public override void Death()
    {
        base.Death();
        anim.PlayDeath();
        ShotMines();
        PlaySFX(deathSFX);
    }

    /// <summary>
    /// Shots with mines in tanks
    /// </summary>
    void ShotMines()
    {
        List<Vector3> dirs = GetAvailableDirections();
        if (dirs.Count == 0)
        {
            return;
        }

        int count = 0;

        if (dirs.Count < 3)
        {
            //We have not enough space to spawn three mines
            count = Random.Range(1, dirs.Count + 1);
        }
        else
        {
            //We have enough space to do something
            //WARNING
            //Hardcode clouse - spawn enemies only one enemy for now in the 1-3 selected levels, so this will work correctly only for three or more
            float rand = Random.Range(0f, 100f);
            if (rand < 50f)
            {
                count = 3;
            }
            else if (rand < 80f)
            {
                count = 2;
            }
            else
            {
                count = 1;
            }
        }

        CreateMines(dirs, count);
    }

    List<Vector3> GetAvailableDirections()
    {
        List<Vector3> _dirs = new List<Vector3>();
        Vector3[] dirs = 
        {
            Vector3.left,
            new Vector3(-1f, 0f, 1f),
            Vector3.forward,
            new Vector3(1f, 0f, 1f),
            Vector3.right,
            new Vector3(1f, 0f, -1f),
            Vector3.back,
            new Vector3(-1f,0f, -1f),
        };

        for (int x = 0; x < dirs.Length; x++)
        {
            if (CheckShoot(dirs[x]))
            {
                _dirs.Add(dirs[x]);
            }
        }

        return _dirs;
    }

    bool CheckShoot(Vector3 dir)
    {
        if (Physics.Raycast(myTransform.position, dir, maxMineDistance, wallMask.value))
        {
            return false;
        }

        return true;
    }

    void CreateMines(List<Vector3> dirs, int count)
    {
        bool repeat = true;
        int loop = 0;
        while (repeat)
        {
            repeat = false;
            CreateMine(ref dirs);
            loop++;
            if (loop < count)
            {
                repeat = true;
            }
        }
    }

    void CreateMine(ref List<Vector3> dirs)
    {
        int index = Random.Range(0, dirs.Count);

        TankMine minePrefInst = Instantiate(minePref);
        minePrefInst.transform.position = myTransform.position;

        RoomObj RO = GetComponent<RoomObj>();

        if (RO.OwnerRoom != null)
        {
            minePrefInst.transform.SetParent(RO.OwnerRoom.transform);
        }

        minePrefInst.Fly(dirs[index]);

        dirs.Remove(dirs[index]);
    }

    public override void Rebirth()
    {
        base.Rebirth();

        //Добавляем нашей тихоходке методы для управления "трата хп"/"жизнь
        isAttacking = false;

        playerRadar.Scan();
        //Переключаем анимацию на нужное состояние

        anim.PlayRebirth();

        StopCoroutine(nameof(AttackAsync));
    }

    bool IsWallThere(Vector3 direction)
    {
        if (target == null)
            return false;

        float d = Vector3.Distance(target.position, muzzle.position);
        if (Physics.Raycast(muzzle.position, direction, d, wallMask.value))
        {
            return true;
        }
        return false;
    }

    public void Shot()
    {
        foreach (Vector3 dir in Directions.EightDirections)
        {
            ShotBullet(dir);
        }
        isMoving = false;
        curWalkDistance = 0f;
        anim.PlayIdle();        
    }

    void ShotBullet(Vector3 shotDirection)
    {
        EnemyBullet bullet = Instantiate(bulletPref);
        bullet.Shot(shotDirection, muzzle.position);
    }
}
