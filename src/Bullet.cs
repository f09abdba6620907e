/*
 * Drives a player projectile that flies kinematically along its forward axis, bounces off walls
 * and, once past its allowed distance, drops into a physics-driven idle state. Shot arms it. While
 * isShooting holds, each FixedUpdate runs Move, CheckStop and ShotRay in that order; after Stop it
 * only checks for falling below the floor. OnEnable caches the active room's bounds that Move
 * clamps to, and the static Control tunnel events halt the bullet when the player enters a tunnel.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public delegate void BulletStop();
    public event BulletStop OnBulletStopped;

    public LayerMask wallMask;

    [Space(6)]
    public float speed;
    [Space(6)]
    public BulletPropertiesScrOb properties;
    [Space(6)]
    public GameObject ricochetFX;
    public GameObject hitFX;
    public GameObject idleFX;
    [Space(6)]
    public AudioClip shotSFX;
    public AudioClip ricochetSFX;

    [Range(0, 1f)]
    public float forcePower = 0.25f;
    [Space(6)]
    public bool isDebug;

    private Rigidbody rb;
    private Transform myTransform;
    private MagnetBulletWorker magnetWorker;
    private Animator anim;

    [HideInInspector]
    public bool isShooting;

    /// <summary>
    /// While flying, Y is frozen so the bullet stays in its plane; after Stop only rotation is
    /// frozen, so the stop impulse can move it freely.
    /// </summary>
    private RigidbodyConstraints startConstraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
    private RigidbodyConstraints fallConstraints = RigidbodyConstraints.FreezeRotation;

    private float distance;
    private Vector3 dir;
    private Ray ray;
    private RaycastHit hit;

    private Room curRoom;

    private Vector3 topRightBorder;
    private Vector3 bottomLeftBorder;

    private float stepDistance;
    private Room stoppedRoom;

    #region MonoBehaviours

    void Awake()
    {
        Initialize();

        //sub
        Control.OnPlayerTunnelEnter += onPlayerStartTunnel;
        Control.OnPlayerTunnelExit += onPlayerDoneTunnel;
    }

    private void Initialize()
    {
        rb = GetComponent<Rigidbody>();
        magnetWorker = GetComponent<MagnetBulletWorker>();
        myTransform = transform;
        distance = 0f;
        anim = GetComponent<Animator>();
    }

    /// <summary>
    /// Kinematic mode makes MovePosition in Move the only thing that moves the bullet until Stop
    /// hands it back to physics.
    /// </summary>
    public virtual void Shot(Vector3 direction)
    {
        gameObject.SetActive(true);

        distance = 0f;
        myTransform.forward = direction.normalized;

        rb.constraints = startConstraints;
        rb.isKinematic = true;

        isShooting = true;

        SFXManager.PlaySFX(shotSFX);
    }

    void FixedUpdate()
    {
        if (!isShooting)
        {
            CheckFloor();
            return;
        }

        Move();

        CheckStop();

        ShotRay();
    }

    private void CheckFloor()
    {
        if (rb.position.y < -1f)
            gameObject.SetActive(false);
    }

    private void Move()
    {
        Vector3 newPos = rb.position + myTransform.forward * speed * Time.fixedDeltaTime;

        // Distance grows by the unclamped step, so a bullet pressed against a room border still
        // uses up its range; at speed 10 and a 0.02 s fixed step, each tick counts 0.2.
        distance += Vector3.Distance(rb.position, newPos);

        //чтобы если не было активных коробок, то пуля все равно могла уйти активные комнаты 
        if (curRoom != null)
        {
            newPos.x = Mathf.Clamp(newPos.x, bottomLeftBorder.x, topRightBorder.x);
            newPos.z = Mathf.Clamp(newPos.z, bottomLeftBorder.z, topRightBorder.z);
        }

        rb.MovePosition(newPos);
    }
    #endregion

    private void CheckStop()
    {
        if (distance > properties.distance)
            Stop();
    }

    /// <summary>
    /// With speed 10 and forcePower 0.25 the forward impulse is 2.5. OnBulletStopped listeners run
    /// before the idle animation and FX start, and if SaveMeSystem reports a shot was done,
    /// ReallyLose shows the game-over popup one second later.
    /// </summary>
    public void Stop()
    {
        rb.isKinematic = false;

        rb.velocity = Vector3.zero;
        rb.AddForce(myTransform.forward * speed * forcePower, ForceMode.Impulse);
        rb.constraints = fallConstraints;

        distance = 0f;
        isShooting = false;

        magnetWorker.Activate();

        if (GameManager.isInitialized)
            stoppedRoom = GameManager.instance.currentRoom;

        if (OnBulletStopped != null)
            OnBulletStopped();

        anim.SetBool("idle", true);
        idleFX.SetActive(true);
        if (SaveMeSystem.shotWasDone)
            Invoke("ReallyLose", 1f);
    }

    private void ReallyLose()
    {
        SaveMeSystem.instance.SetActive(false);
        GameOverPopUp.inst.Show();
    }

    private void ShotRay()
    {
        ray = new Ray(myTransform.position, myTransform.forward);

        // The sphere of radius 0.5 looks one movement step ahead plus 0.1, so a wall is found
        // before the next MovePosition carries the bullet into it.
        if (Physics.SphereCast(ray, 0.5f, out hit, Time.fixedDeltaTime * speed + 0.1f, wallMask.value))
            Ricochet(hit.point, hit.normal);
    }

    private void Ricochet(Vector3 hitPoint, Vector3 hitNormal)
    {
        MakeRicochetFX(hitPoint);

        Vector3 reflection = Vector3.Reflect(ray.direction, hitNormal);
        // Turns the reflected XZ direction into a yaw: (1,0,0) gives 90 - 0 = 90, facing +X, and
        // (0,0,1) gives 90 - 90 = 0, facing +Z; any Y part of the reflection is dropped.
        float angle = 90 - Mathf.Atan2(reflection.z, reflection.x) * Mathf.Rad2Deg;

        myTransform.eulerAngles = new Vector3(0f, angle, 0f);

        // The turn happens first, so a non-ricocheting bullet gets its stop impulse along the
        // reflected direction.
        if (!properties.isRicochet)
            Stop();
    }

    private void MakeRicochetFX(Vector3 posFX)
    {
        if (ricochetFX == null)
            return;

        Transform fx = Instantiate(ricochetFX).transform;

        fx.position = posFX;

        SFXManager.PlaySFX(ricochetSFX);
    }
    #region Events
    public virtual void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Enemy"))
            return;
        
        MakeHitFX(other.transform.position);
        SaveMeSystemWork();
    }

    public void MakeHitFX(Vector3 posFX)
    {
        if (hitFX == null)
            return;

        Transform fx = Instantiate(hitFX).transform;

        fx.position = posFX;
    }
    #endregion

    protected void SaveMeSystemWork()
    {
        if (!SaveMeSystem.isActive)
            return;

        Control.instance.Rebirth();
    }
    #region Logs
    public void Log(string line)
    {
        if (isDebug)
            Debug.Log(line);
    }
    #endregion

    protected virtual void OnEnable()
    {
        LogAboutBoosters();
        curRoom = Room.activeRoom;
        if (curRoom == null)
            return;

        // The template is shrunk by 1.6 on X and Z around a center shifted by -0.5: a room at
        // (10,0,10) of size 12 by 8 gives X limits 4.3..14.7 and Z limits 6.3..12.7. With no
        // active room, Move skips the clamp.
        Vector3 center = curRoom.transform.position - new Vector3(1f, 0f, 1f) * 0.5f;
        Vector3 size = curRoom.TemplateSize;

        size.x -= 1.6f;
        size.z -= 1.6f;

        bottomLeftBorder = center + new Vector3(-size.x / 2f, 0f, -size.z / 2f);
        topRightBorder = center + new Vector3(size.x / 2f, 0f, size.z / 2f);
    }

    private void LogAboutBoosters()
    {
        if (!isDebug)
            return;

        float dist = properties.distance;

        Logger.Log(isDebug, $"Total bullet distance: {dist}, weapon booster: {WeaponBoosters.autoAimMultiple}");
    }

    protected virtual void OnDestroy()
    {
        Control.OnPlayerTunnelEnter -= onPlayerStartTunnel;
        Control.OnPlayerTunnelExit -= onPlayerDoneTunnel;
    }

    protected virtual void OnDisable()
    {
        anim.SetBool("idle", false);
        idleFX.SetActive(false);
    }

    private void onPlayerStartTunnel(Door fromDoor)
    {
        if (!gameObject.activeInHierarchy)
            return;

        // An active bullet is stopped if it is still flying, then frozen on every axis, which also
        // holds it against the stop impulse.
        if (isShooting)
            Stop();
        rb.constraints = RigidbodyConstraints.FreezeAll;
    }

    private void onPlayerDoneTunnel(Door toDoor)
    {

    }
}
