/*
 * Runs the boss's explosive mode: it walks random wall-free legs like the base mode and fires a
 * rocket EnemyBullet at the target straight from the timer, with no shot animation. OnDisable
 * restores the boss's size through NormalizeSize.
 */
using UnityEngine;

public class MegaBroExplosiveStateController : MegaBroController
{
    public MegaBroExplosiveStateProperties props;

    public LayerMask wallMask;

    [Space(6)]
    public EnemyBullet bulletPref;
    public Transform muzzle;

    [Space(8)]
    public bool isDebug;

    private float distance;
    private float maxDistance;
    private float shotTimer;

    private Rigidbody rb;
    private Vector3 direction;

    private MegaBro megabro;
    private Vector3[] directions = new Vector3[8];
    private Transform myTransform;

    #region MonoBehviour
    public override void Awake()
    {
        base.Awake();

        rb = GetComponent<Rigidbody>();
        megabro = GetComponent<MegaBro>();
        myTransform = transform;

        // Replaces the array allocated in the field initializer with the shared eight directions.
        directions = Directions.EightDirections;
    }

    void OnEnable()
    {
        Init();
        Log("BASE MODE ENABLED");
    }

    private void OnDisable()
    {
        megabro.NormalizeSize();
    }

    private void Init()
    {
        maxDistance = Random.Range(props.minDistance, props.maxDistance);
        distance = 0f;
        shotTimer = 0f;

        direction = GetRandomDirection(directions, rb, maxDistance, wallMask);
    }

    public void Update()
    {
        if (megabro.isDead)
            return;

        // Unlike the base mode, movement and the shot timer both run every frame, with no pause
        // while shooting.
        Move();
        ShotTimer();
    }
    #endregion
    #region Action
    private void Move()
    {
        direction.y = 0f;
        float distPerFrame = props.speed * Time.deltaTime;

        distance += distPerFrame;

        // The new leg takes effect next frame; the boss does not move on this one.
        if (distance >= maxDistance)
        {
            Init();
            return;
        }
        rb.MovePosition(rb.position + direction.normalized * distPerFrame);
    }

    private void ShotTimer()
    {
        shotTimer += Time.deltaTime;

        if (shotTimer >= props.shootPeriod)
            Shot();
    }

    public void Shot()
    {
        ShotEmidiatly();
    }

    public void ShotEmidiatly()
    {
        // With no target the timer is not reset, so once shootPeriod has passed a shot is
        // attempted every frame until a target is set, and it then fires at once.
        if (target == null)
            return;

        source.PlayRocketShot();

        shotTimer = 0f;
        EnemyBullet bullet = Instantiate(bulletPref);

        Vector3 dir = target.position - muzzle.position;
        bullet.Shot(dir, muzzle.position);
    }
    #endregion
    #region Logs
    private void Log(string line)
    {
        if (isDebug)
            Debug.Log(line);
    }
    #endregion

}
