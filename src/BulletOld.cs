/*
 * Drives a reusable bullet. Shot enables it in kinematic flight, and FixedUpdate moves it forward
 * each physics step. While flying it is clamped inside the active room's borders, which OnEnable
 * computes, and its heading is reflected off wall-mask hits found by a sphere cast. Once the
 * travelled distance passes the range in properties, or Stop is called from outside, the body
 * becomes non-kinematic with a forward impulse. Y is then unfrozen so it can fall, the magnet
 * worker and idle visuals turn on, and OnBulletStopped is raised. A stopped bullet is disabled
 * below y = -1, and a player tunnel entry forces a stop and freezes it completely.
 */
using UnityEngine;

public class BulletOld : MonoBehaviour
{
    /// <summary>
    /// Scales speed into the impulse given in Stop; with the default 0.25 and speed 20 the stopped
    /// bullet gets an impulse of 5 along its heading.
    /// </summary>
    [Range(0, 1)] public float forcePower = 0.25f;
    /// <summary>
    /// Layers the sphere cast in ShotRay treats as walls to ricochet from.
    /// </summary>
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

    [Space(6)] public bool isDebug = false;

    private Rigidbody rb;
    private Transform myTransform;

    private MagnetBulletWorker magnetWorker;
    private Animator anim;

    //movement =================

    private float distance;
    private Vector3 dir;
    private Ray ray;
    private RaycastHit hit;

    //borders
    private Room curRoom;
    private Vector3 topRightBorder;
    private Vector3 bottomLeftBorder;

    //skin
    private BulletSkinRotator skinRotator;

    private float stepDistance;

    //врезались в комнату, те остановились
    private Room stoppedRoom;

    /// <summary>
    /// True between Shot and Stop; it gates movement, the wall cast and, in subclasses, damage on
    /// trigger contact.
    /// </summary>
    [HideInInspector] public bool isShooting = false;

    // -NOTE: Хранить состояния констрейнов полета и падения
    private RigidbodyConstraints startConstraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
    /// <summary>
    /// Flight locks Y and rotation; this set frees Y after Stop so gravity can drop the bullet.
    /// </summary>
    private RigidbodyConstraints fallConstraints = RigidbodyConstraints.FreezeRotation;

    public delegate void BulletStop();

    public event BulletStop OnBulletStopped;

    #region INIT =================================

    /// <summary>
    /// Tunnel handlers are added once here and removed only in OnDestroy, so a disabled bullet
    /// stays subscribed.
    /// </summary>
    private void Awake()
    {
        Initialize();

        Control.OnPlayerTunnelEnter += onPlayerStartTunnel;
        Control.OnPlayerTunnelExit += onPlayerDoneTunnel;
    }

    private void Initialize()
    {
        rb = GetComponent<Rigidbody>();

        magnetWorker = GetComponent<MagnetBulletWorker>();

        myTransform = transform;
        distance = 0;

        anim = GetComponent<Animator>();
        skinRotator = GetComponentInChildren<BulletSkinRotator>();
    }

    /// <summary>
    /// Direction need not be unit length. Kinematic mode leaves MovePosition in Move as the only
    /// driver. If the object was inactive, enabling it runs OnEnable, which captures the borders of
    /// the room active at that moment.
    /// </summary>
    public virtual void Shot(Vector3 direction)
    {
        gameObject.SetActive(true);

        distance = 0;
        myTransform.forward = direction.normalized;

        rb.constraints = startConstraints;
        rb.isKinematic = true;

        isShooting = true;
        Debug.Log("Is shooting: " + isShooting);

        SFXManager.PlaySFX(shotSFX);
    }

    #endregion

    #region LIFE =================================

    /// <summary>
    /// Move updates the distance before CheckStop reads it, and ShotRay then casts from the current
    /// transform to turn the heading for the next step.
    /// </summary>
    private void FixedUpdate()
    {
        if (!isShooting)
        {
            CheckFloor();
            return;
        }

        Move();
        CheckStop();

        ShotRay();

        skinRotator.DoFlyRotationMagic();
    }

    private void CheckFloor()
    {
        // Only reached when not flying; a dropped bullet that falls below y = -1 is deactivated.
        if(rb.position.y < -1)
        {
            gameObject.SetActive(false);
        }
    }

    private void Move()
    {
        // Each step advances speed × fixedDeltaTime along forward, e.g. speed 10 at 0.02 s moves
        // 0.2 units; the unclamped step is what counts toward range.
        Vector3 nextPos = rb.position + myTransform.forward * speed * Time.fixedDeltaTime;

        //базовые реальные расчеты в ворлде
        float nextStepDistance = Vector3.Distance(rb.position, nextPos);
        distance += nextStepDistance;

        //ограничение карты
        if (curRoom != null)
        {
            // Only x and z are limited, to the inset rectangle OnEnable computed.
            nextPos.x = Mathf.Clamp(nextPos.x, bottomLeftBorder.x, topRightBorder.x);
            nextPos.z = Mathf.Clamp(nextPos.z, bottomLeftBorder.z, topRightBorder.z);
        }

        rb.MovePosition(nextPos);
    }

    private void CheckStop()
    {
        if(distance > properties.distance)
        {
            Stop();
        }
    }

    //NOTE: Спец публичный метод, который можно тригернуть специально, чтобы пуля застряла где надо
    public void Stop()
    {
        // Velocity is cleared before the impulse so the push is exactly speed × forcePower along
        // forward.
        rb.isKinematic = false;
        rb.velocity = Vector3.zero;
        rb.AddForce(myTransform.forward * speed * forcePower, ForceMode.Impulse);

        rb.constraints = fallConstraints;
        distance = 0;

        isShooting = false;

        magnetWorker.Activate();

        if (GameManager.isInitialized)
        {
            stoppedRoom = GameManager.instance.currentRoom;
        }

        if(OnBulletStopped != null)
        {
            OnBulletStopped.Invoke();
        }

        anim.SetBool("idle", true);
        idleFX.SetActive(true);

        // When SaveMeSystem.shotWasDone is set, ReallyLose runs one second later through Invoke by
        // name.
        if(SaveMeSystem.shotWasDone)
        {
            Invoke("ReallyLose", 1f);
        }

        skinRotator.Stop();
    }

    /// <summary>
    /// Called only by name from Stop, so renaming it breaks the delayed defeat popup without a
    /// compile error.
    /// </summary>
    private void ReallyLose()
    {
        SaveMeSystem.instance.SetActive(false);
        GameplayCanvas.instance.ShowPopupDefeatCompletely();
    }

    private void ShotRay()
    {
        ray = new Ray(myTransform.position, myTransform.forward);

        // Sphere of radius 0.5 cast one step ahead plus 0.1, so a wall is found before the next
        // Move reaches it; speed 10 at 0.02 s casts 0.3 units.
        if (Physics.SphereCast(ray, .5f, out hit, Time.fixedDeltaTime * speed + .1f, wallMask.value))
        {
            Ricochet(hit.point, hit.normal);
        }
    }

    private void Ricochet(Vector3 hitPoint, Vector3 hitNormal)
    {
        MakeRicochetFX(hitPoint);

        Vector3 newForward = Vector3.Reflect(ray.direction, hitNormal);
        // atan2 gives the angle from +X and 90° minus it is the yaw measured from +Z; a reflected
        // (1,0,0) gives atan2 0 and yaw 90, facing +X.
        float angleDest = 90f - Mathf.Atan2(newForward.z, newForward.x) * 180 / Mathf.PI;

        myTransform.eulerAngles = new Vector3(0, angleDest, 0);
    }

    private void MakeRicochetFX(Vector3 posFX)
    {
        if (ricochetFX == null) return;

        GameObject newFX = Instantiate(ricochetFX);
        newFX.transform.position = posFX;

        SFXManager.PlaySFX(ricochetSFX);
    }

    /// <summary>
    /// Shows hit effects and checks SaveMeSystem for any Enemy-tagged contact; subclasses apply
    /// damage after calling this.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Enemy")) return;

        MakeHitFX(other.transform.position);

        SaveMeSystemWork();
    }

    public void MakeHitFX(Vector3 posFX)
    {
        if (hitFX == null) return;

        GameObject newFX = Instantiate(hitFX);
        newFX.transform.position = posFX;
    }

    protected void SaveMeSystemWork()
    {
        // While SaveMeSystem is active, each enemy contact calls Control.instance.Rebirth.
        if (!SaveMeSystem.isActive) return;

        Control.instance.Rebirth();
    }

    public void Log(string line)
    {
        if (isDebug) Debug.Log(line);
    }

    #endregion

    #region UNITY CALLBACKS ====================

    protected virtual void OnEnable()
    {
        LogAboutBoosters();

        curRoom = Room.activeRoom;

        if (curRoom == null)
        {
            // With no active room, Move skips clamping because curRoom is null.
            return;
        }

        // The room centre shifts by -0.5 on x and z, and the template size shrinks by 1.6 per
        // axis, half each way. A room at (10,0,10) sized 12×8 gives x 4.3..14.7 and z 6.3..12.7.
        Vector3 roomPos = curRoom.transform.position - new Vector3(1, 0, 1) * 0.5f;
        Vector3 size = curRoom.TemplateSize;
        size.x -= 1.6f;
        size.z -= 1.6f;
        bottomLeftBorder = roomPos + new Vector3(-size.x / 2, 0, -size.z / 2);
        topRightBorder = roomPos + new Vector3(size.x / 2, 0, size.z / 2);
    }

    private void LogAboutBoosters()
    {
        if (!isDebug) return;

        _ = properties.distance;
    }

    protected virtual void OnDestroy()
    {
        Control.OnPlayerTunnelEnter -= onPlayerStartTunnel;
        Control.OnPlayerTunnelExit -= onPlayerDoneTunnel;
    }

    /// <summary>
    /// Clears the idle animation and effect Stop turned on, so the next activation starts without
    /// them.
    /// </summary>
    protected virtual void OnDisable()
    {
        anim.SetBool("idle", false);
        idleFX.SetActive(false);
    }

    private void onPlayerStartTunnel(Door fromDoor)
    {
        // Ignored for inactive bullets; a flying one is stopped first, firing its events, then
        // FreezeAll overrides the fall constraints until the next Shot restores startConstraints.
        if (!gameObject.activeInHierarchy) return;

        if (isShooting) Stop();

        rb.constraints = RigidbodyConstraints.FreezeAll;
    }

    private void onPlayerDoneTunnel(Door toDoor)
    {
    }

    #endregion
}
