/*
 * Runs the boss's invisible mode as a cycle: rest for restDuration, disappear, move underground
 * with both colliders off, reappear, then after half a second play the shot animation.
 * ShotImmediatly then fires one bullet in each of eight directions and restarts the rest. Steps
 * that wait on skin animations resume only through the DisappearanceComplete and
 * AppearanceComplete callbacks, so Update does nothing between them.
 */
using UnityEngine;

public class MegaBroInvisStateController : MegaBroController
{
    public MegaBroInvisStateProperties props;

    [Space(6)]
    public Collider hitBoxCollider;
    public Collider solidCollider;

    public EnemyBullet bulletPref;
    public Transform muzzle;

    [Space(6)]
    public LayerMask wallMask;

    [Space(10)]
    public bool isDebug;

    private MegaBro megaBro;
    private Rigidbody rb;
    private Vector3 direction;
    private Vector3[] directions = new Vector3[8];

    private bool isResting;
    private bool isUndgrndWalking;

    private float maxDistance;
    private float distance;
    private float restTimer;

    #region MonoBehaviour
    public override void Awake()
    {
        base.Awake();

        megaBro = GetComponent<MegaBro>();
        rb = GetComponent<Rigidbody>();

        // The diagonals are left at length about 1.41 and reach bullet.Shot unnormalized.
        directions[0] = Vector3.forward;
        directions[1] = new Vector3(1f, 0f, 1f);
        directions[2] = Vector3.right;
        directions[3] = new Vector3(1f, 0f, -1f);
        directions[4] = Vector3.back;
        directions[5] = new Vector3(-1f, 0f, -1f);
        directions[6] = Vector3.left;
        directions[7] = new Vector3(-1f, 0f, 1f);
    }

    void OnEnable()
    {
        StartRest();
        Log("INVISIBLE MODE ENABLED");
    }

    void OnDisable()
    {
        // Leaving the mode asks the skin to reappear and cancels a pending Shot invoke, so no
        // volley fires after the switch.
        Appearance();
        CancelInvoke();
    }

    void Update()
    {
        if (megaBro.isDead)
            return;

        if (isResting)
            Rest();
        else if (isUndgrndWalking)
            Walk();
    }
    #endregion
    #region Action
    public void StartWalking()
    {
        maxDistance = Random.Range(props.minDistance, props.maxDistance);
        direction = GetRandomDirection(directions, rb, maxDistance, wallMask);

        distance = 0f;
        hitBoxCollider.enabled = false;
        solidCollider.enabled = false;

        isUndgrndWalking = true;
        isResting = false;
    }

    public override void Walk()
    {
        float distPerFrame = props.undgrndSpeed * Time.deltaTime;

        distance += distPerFrame;

        // Movement stops when the leg length is reached, and the boss surfaces at that spot.
        if (distance >= maxDistance)
        {
            Appearance();
            return;
        }

        Rotate();
        rb.MovePosition(rb.position + direction.normalized * distPerFrame);
    }

    private void Appearance()
    {
        isUndgrndWalking = false;
        isResting = false;

        megaBro.skinController.Appearance();
    }

    public override void AppearanceComplete()
    {
        // Colliders return only when the skin finishes appearing, so the boss cannot be hit
        // underground or while surfacing.
        hitBoxCollider.enabled = true;
        solidCollider.enabled = true;

        Invoke("Shot", 0.5f);
    }

    private void Disappearance()
    {
        // Clearing isResting keeps Update idle while the disappear animation plays.
        isResting = false;
        megaBro.skinController.Disappearance();
    }

    public override void DisappearanceComplete()
    {
        StartWalking();
    }

    public void Shot()
    {
        isUndgrndWalking = false;
        megaBro.skinController.ShotAnim();
    }

    public override void ShotImmediatly()
    {
        for (int i = 0; i < directions.Length; i++)
        {
            EnemyBullet bullet = Instantiate(bulletPref);
            bullet.Shot(directions[i], muzzle.position);
        }
        source.PlayEnergyShot();

        Log("SHOT");
        StartRest();
    }

    private void StartRest()
    {
        restTimer = 0f;
        isResting = true;
        isUndgrndWalking = false;
    }

    private void Rest()
    {
        restTimer += Time.deltaTime;

        // Stop is sent to the skin on every frame of the rest.
        megaBro.skinController.Stop();

        if (restTimer >= props.restDuration)
            Disappearance();
    }

    private void Rotate()
    {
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
