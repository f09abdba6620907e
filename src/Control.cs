/*
 * Player controller singleton. It turns input axes into Rigidbody velocity and pelvis facing, runs
 * a short teleport dash and a spline ride through tunnels, and keeps lives and armor in static
 * properties. Hit spends armor before lives and calls DeathManager when lives run out; Rebirth and
 * the repair methods refill within booster-based caps. While tBase is inactive (teleport) or the
 * tunnel flag is set, InputControl does nothing. While the last-chance mode is active, movement is
 * frozen and damage is ignored.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(DeathManager))]
public class Control : MonoBehaviour
{
    public static Control instance;
    /// <summary>
    /// True from the first instance's Awake until that same instance is destroyed; duplicates
    /// removed in Awake leave it unchanged.
    /// </summary>
    public static bool isInitialized;

    public Transform tBase;
    public float speed = 1f;
    public float acceleration = 0.01f;
    public float friction = 0.4f;

    [Space(10)]
    public int defLifes = 5;
    public static int lifes { get; private set; }
    public static int armor { get; private set; }

    public static bool isAlive
    {
        get
        {
            return lifes > 0;
        }
    }

    [Space(6)]
    public HandGun gun;
    public Transform cameraTarget;

    [Space(6), Header("Teleport properties:")]
    public LayerMask wallMask;
    public float tpDuration;
    public float tpDistance;
    public float tpCooldown;

    [Space(6), Header("Animation properties")]
    public PelvisRotationAnim pelvisRotation;
    public BodyRotationAnim bodyAnimator;

    [Space(6)]
    public AudioClip tpTunnelSFX;
    public AudioClip hitSFX;
    public AudioClip deathSFX;

    public bool godMode = false;
    public bool isDebug = false;

    private Rigidbody rb;
    private Transform myTransform;

    private const int stop = 0;
    private const int right = 1;
    private const int left = 2;
    private const int vertical = 3;

    /// <summary>
    /// The last non-zero move direction, kept so Teleport still dashes that way after input stops.
    /// </summary>
    private float h;
    private float v;

    private float curSpeed;
    private float curTPDistance;

    private Coroutine routine;
    private DeathManager deathManager;

    private bool isAvailableTP = true;
    private bool tunneled;
    public static event Action<Door> OnPlayerTunnelEnter;
    public static event Action<Door> OnPlayerTunnelExit;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(this);
            return;
        }
        instance = this;

        rb = GetComponent<Rigidbody>();
        deathManager = GetComponent<DeathManager>();
        myTransform = transform;

        isInitialized = true;
    }

    private void OnDestroy()
    {
        if (instance != this) //!Where is not manager is destroyed, for example update scene.
            return;

        isInitialized = false;
    }

    public bool MaximumLifes()
    {
        return lifes == GetDefaultLifes();
    }
    public int GetDefaultLifes()
    {
        // The product is rounded; for example, 5 max lives times a 1.5 boost gives 7.5, which
        // rounds to 8.
        return Mathf.RoundToInt(BoosterManager.GetMaxLifes() * Quasatec.Boosters.lifeBoost);
    }

    public static bool MaximumArmor() {
        return armor == BoosterManager.GetMaxArmor();
    }

    private void Start()
    {
        StartLive();
    }

    public void StartLive()
    {
        // Outside the scene named "game", lives and armor reset on Start; inside it, they keep
        // their current values.
        if (SceneManager.GetActiveScene().name != "game")
        {
            ResetLifes();
        }
    }

    public static void ResetLifes()
    {
        lifes = instance.GetDefaultLifes();
        armor = BoosterManager.GetMaxArmor();
    }

    public void InputControl(float horizontal, float vertical)
    {
        // Also skipped during a teleport, because Teleport deactivates tBase.
        if (!tBase.gameObject.activeInHierarchy || tunneled) return;

        if (!SaveMeSystem.isActive)
        {
            Vector3 dir = new Vector3(horizontal, 0, vertical);

            dir.x = ClampDirectionValue(horizontal);
            dir.z = ClampDirectionValue(vertical);

            if (dir.sqrMagnitude > 0)
            {

                // Diagonal input such as (1,0,1) has magnitude about 1.41 and becomes about
                // (0.71,0,0.71), so diagonals are not faster; smaller analog values keep their
                // partial speed.
                if (dir.magnitude > 1f) dir = dir.normalized;
                h = dir.x; v = dir.z;

                rb.velocity = dir * speed * Quasatec.Boosters.speedBoost * BoosterManager.speedMultiple;
            }
            else if (rb.velocity.sqrMagnitude > 0)
            {
                // Without input, velocity decays by friction each call; for example, friction 0.4
                // with a fixedDeltaTime of 0.02 removes 0.8% of the velocity.
                rb.velocity -= rb.velocity * friction * Time.fixedDeltaTime;
            }


            if (dir.sqrMagnitude > 0)
                pelvisRotation.Walk();
            else
                pelvisRotation.Stop();

            Rotate(dir);
        }
        else
        {
            rb.velocity = Vector3.zero;
            pelvisRotation.Stop();
        }
    }

    private float ClampDirectionValue(float value)
    {
        return value;
    }
    public void MakeMeTunnel(Tunnel tunnel, Door initializatorDoor) {
        tunneled = true;
        rb.useGravity = false;
        if(OnPlayerTunnelEnter != null) {
            OnPlayerTunnelEnter(initializatorDoor);
        }
        StartCoroutine(moveInTunnel(tunnel,initializatorDoor));
        SFXManager.PlaySFX(tpTunnelSFX);
    }

    /// <summary>
    /// Moves along the tunnel spline at 25 units per second, because duration is length / 25. It
    /// runs from 0 to 1 when entered at door1 and the other way otherwise, setting the position
    /// directly each frame. It then places the player one unit out along the exit door's normal and
    /// one unit up, restores gravity, raises the exit event and enters the other room.
    /// </summary>
    IEnumerator moveInTunnel(Tunnel tunnel, Door initializatorDoor) {
        Door otherDoor = tunnel.getOtherDoor(initializatorDoor);
        otherDoor.OwnerRoom.lightUp();
        // Определяем направление движения
        bool forward = tunnel.door1 == initializatorDoor;// Вход с Door1 -> moving 0 → 1
        
        float distance = tunnel.Length;
        float duration = distance / 25;
        float t = 0f;
        while (t < duration) {
            // Progress stays below 1 inside the loop; the final placement happens after it.
            float progress = Mathf.Clamp01(t / duration);
            float curvePos = forward ? progress : 1f - progress;
            transform.position = tunnel.spline.GetPoint(curvePos);
            t += Time.deltaTime;
            yield return null;
        }
        initializatorDoor.OwnerRoom.exitRoom();
        initializatorDoor.OwnerRoom.lightDown();
        transform.position = otherDoor.transform.position + tunnel.getOtherDoor(initializatorDoor).Normal*1f + Vector3.up;
        rb.useGravity = true;
        tunneled = false;
        if(OnPlayerTunnelExit != null) {
            OnPlayerTunnelExit(otherDoor);
        }
        otherDoor.OwnerRoom.enterRoom();
        
    }

    private void Rotate(Vector3 dir)
    {
        // Zero input leaves the facing unchanged.
        if (dir.x.Equals(0) && dir.z.Equals(0)) return;

        if (dir.x < 0)
            pelvisRotation.SetRotation(true);

        else if (dir.x > 0)
            pelvisRotation.SetRotation(false);
    }


    /// <summary>
    /// Teleport peacemaker.
    /// !Нет проверки на нажатие клавиши в этом скрипте!
    /// </summary>
    public void Teleport()
    {
        // isAvailableTP stays false from the start of a dash until its cooldown ends.
        if (!isAvailableTP)
            return;

        Vector3 dir = new Vector3(h, 0, v);
        // A wall hit within tpDistance + 0.3 shortens the dash to the hit distance; for example,
        // tpDistance 3 with a wall at 2.4 gives 2.4, and no hit gives tpDistance.
        float dist = GetDistance(dir);

        routine = StartCoroutine(TeleportAsync(dir, dist));
    }
    private void StopTeleport()
    {
        StopCoroutine(routine);
        routine = null;
        isAvailableTP = true;
    }
    private float GetDistance(Vector3 direction)
    {
        RaycastHit hit; 
        if (Physics.Raycast(myTransform.position, direction, out hit, tpDistance + 0.3f, wallMask.value))
        {
            return hit.distance;
        }
        else
            return tpDistance;
    }
    private IEnumerator TeleportAsync(Vector3 direction, float dist)
    {
        isAvailableTP = false;
        tBase.gameObject.SetActive(false);
        yield return new WaitForSeconds(tpDuration);
        // The player stays hidden for tpDuration, then jumps the whole distance in one step before
        // reappearing.
        myTransform.position += direction.normalized * dist;
        tBase.gameObject.SetActive(true);
        yield return new WaitForSeconds(tpCooldown);
        isAvailableTP = true;
    }
    public bool IsTeleporting()
    {
        return !tBase.gameObject.activeInHierarchy;
    }
    public bool IsTunneled
    {
        get { return tunneled; }
    }

    public void Hit(int damage)
    {
        if (!isAlive || SaveMeSystem.isActive)
            return;

        if (godMode)
        {
            PlayHit();
            return;
        }

        // For example, with armor 2, lives 5 and damage 4, armor drops to 0, the remaining 2
        // damage leaves 3 lives. Damage equal to the remaining lives kills: with lives 2 and
        // damage 2, the player dies.
        if (damage <= armor)
        {
            armor -= damage;
            PlayHit();
            return;
        }

        damage -= armor;
        armor = 0;

        if (damage < lifes)
        {
            lifes -= damage;
            PlayHit();
        }
        else
        {
            lifes = 0;
            deathManager.Death();
            SFXManager.PlaySFX(deathSFX);
        }
    }

    private void PlayHit()
    {
        bodyAnimator.Hit();
        SFXManager.PlaySFX(hitSFX);
    }

    public void Rebirth()
    {
        // Adds two lives up to the default cap, shows the objects hidden on death, and turns off
        // the last-chance mode.
        RepairLife(2);
        deathManager.Rebirth();
        SaveMeSystem.instance.SetActive(false);

        Log("Rebirth with SaveMe system;");
    }

    public void RepairLife(int value)
    {
        lifes += value;
        lifes = Mathf.Min(lifes, GetDefaultLifes());
        Log("Lifes repaired: " + lifes + " (" + value + ")");
    }
    public void RepairArmor(int value)
    {
        armor += value;
        Debug.Log("Try to repair armor: " + value);
        // The result is capped by BoosterManager.availableArmor.
        armor = Mathf.Min(armor, BoosterManager.availableArmor);
        Log("Armor repaired: " + armor + " (" + value + ")");
    }
    public void ResetLifeProperties()
    {
        lifes = GetDefaultLifes();
        armor = BoosterManager.availableArmor;
    }


    private void Log(string line)
    {
        if (isDebug)
            Debug.Log(line);
    }
}
