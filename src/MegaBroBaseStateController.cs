/*
 * Runs the boss's basic mode: it walks straight legs of random length in directions free of walls
 * and, every shootPeriod seconds, starts a shot animation. Walking continues during the shot.
 * isShooting pauses the timer until ShotImmediatly fires one EnemyBullet at the target and clears
 * the flag.
 */
using UnityEngine;

public class MegaBroBaseStateController : MegaBroController
{
    public MegaBroBaseStateProperties props;

    public LayerMask wallMask;

    [Space(6)]
    public EnemyBullet bulletPref;
    public Transform muzzle;

    [Space(8)]
    public bool isDebug;

    private float distance;
    private float maxDistance;
    private float shotTimer;
    private bool isShooting;

    private Rigidbody rb;
    private Vector3 direction;

    private MegaBro megabro;
    private Vector3[] directions;
    private Transform myTransform;


    #region MonoBehaviour
    public override void Awake()
    {
        base.Awake();

        rb = GetComponent<Rigidbody>();
        megabro = GetComponent<MegaBro>();
        myTransform = transform;

        directions = Directions.EightDirections;
    }

    void OnEnable()
    {
        Init();
        Log("BASE MODE ENABLED");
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

        Walk();

        if (isShooting)
            return;

        ShotTimer();
    }
    #endregion
    #region Action
    public override void Walk()
    {
        base.Walk();
        megabro.skinController.Walk();

        direction.y = 0f;
        float distPerFrame = props.speed * Time.deltaTime;

        distance += distPerFrame;

        // Reaching the leg length picks a new leg instead of moving this frame; at speed 2 and 60
        // fps each frame adds about 0.033, so a 3-unit leg lasts about 90 frames. A zero direction
        // from GetRandomDirection leaves the boss in place.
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
        megabro.skinController.ShotAnim();
        isShooting = true;
    }

    public override void ShotImmediatly()
    {
        // Without a target the shot is dropped, but the timer and flag are still reset, so the
        // next attempt waits a full period.
        if (target == null)
        {
            shotTimer = 0f;
            isShooting = false;
            return;
        }

        source.PlayEnergyShot();

        shotTimer = 0f;

        EnemyBullet bullet = Instantiate(bulletPref);

        // The muzzle-to-target vector goes to Shot unnormalized.
        Vector3 dir = target.position - muzzle.position;
        bullet.Shot(dir, muzzle.position);

        isShooting = false;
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
