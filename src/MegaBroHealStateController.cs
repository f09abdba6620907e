/*
 * Runs the boss's heal mode: on enable the hitbox is turned off and the skin plays a cast, and the
 * CastComplete callback places up to four totems around the boss and starts healing. While any
 * totem is alive, the boss regains healLifes every healPeriod. Healing ends when all totems are
 * dead or maxHealTime is reached. CompleteHeal raises the static OnHealingComplete, marks the mode
 * as used, turns the hitbox back on and disables the component, whose OnDisable kills the totems
 * and hides the healing FX.
 */
using System.Collections.Generic;
using UnityEngine;

public class MegaBroHealStateController : MegaBroController
{
    public delegate void HealingComplete();
    public static event HealingComplete OnHealingComplete;

    public bool isAlreadyWorked
    {
        get; private set;
    }

    public MegaBroHealStateProperties props;

    [Space(6)]
    public Collider hitBoxCollider;
    [Space(6)]
    public LayerMask wallMask;

    public GameObject totemAppearanceFX;
    public GameObject healingFX;

    [Space(10)]
    public bool isDebug;

    private MegaBro megaBro;
    private Vector3[] directions;

    private List<MegaBroTotem> totems = new List<MegaBroTotem>();

    private float healTimer;
    private float healTimerFull;
    private bool isHealing;

    public override void Awake()
    {
        base.Awake();
        Initialize();
    }

    private void Initialize()
    {
        megaBro = GetComponent<MegaBro>();
        directions = Directions.EightDirections;
    }

    void OnEnable()
    {
        CastTotems();
        healTimerFull = 0f;
        Log("HEAL MODE ENABLED");
    }

    void OnDisable()
    {
        isHealing = false;

        // Death is called on every totem in the pool, including any not placed this cast.
        for (int i = 0; i < totems.Count; i++)
            totems[i].Death();

        healingFX.SetActive(false);
    }

    void OnDestroy()
    {
        for (int i = 0; i < totems.Count; i++)
        {
            // The null check skips totems whose objects are already destroyed.
            if (totems[i] != null)
                Destroy(totems[i].gameObject);
        }
    }

    private void CastTotems()
    {
        hitBoxCollider.enabled = false;
        megaBro.skinController.Invoke("Cast", 0.5f);
    }

    public override void CastComplete()
    {
        if (totems.Count == 0)
            CreateTotems();

        // Directions are tested against maxDistance, so any distance drawn below it is clear. All
        // totems share one random distance, each takes a distinct direction, and totems left over
        // once directions run out are not placed.
        List<Vector3> dirs = GetAvailableDirections(directions, transform.position, props.maxDistance, wallMask);
        float dist = Random.Range(props.minDistance, props.maxDistance);

        for (int i = 0; i < totems.Count; i++)
        {
            if (dirs.Count == 0)
                continue;

            int dirIndex = Random.Range(0, dirs.Count);
            Vector3 dir = dirs[dirIndex];
            dirs.RemoveAt(dirIndex);

            Vector3 pos = transform.position + Vector3.up * 0.3f + dir.normalized * dist;
            totems[i].Cast(pos);

            GameObject fx = Instantiate(totemAppearanceFX);

            fx.transform.position = pos;
        }
        StartHeal();
    }

    private void CreateTotems()
    {
        int totemCount = 4;
        for (int i = 0; i < totemCount; i++)
        {
            MegaBroTotem totem = Instantiate(props.totemPref);

            totem.gameObject.SetActive(false);

            totems.Add(totem);
        }
    }

    private void Update()
    {
        if (!isHealing)
            return;

        if (!IsHealingContinue())
            return;

        Heal();
    }

    private bool IsHealingContinue()
    {
        for (int i = 0; i < totems.Count; i++)
        {
            if (!totems[i].isDead)
            {
                isHealing = true;
                return true;
            }
        }

        CompleteHeal();
        return false;
    }

    private void StartHeal()
    {
        healTimer = 0f;
        isHealing = true;

        healingFX.SetActive(true);
    }

    private void Heal()
    {
        healTimer += Time.deltaTime;

        // With healPeriod 2 and maxHealTime 6, the boss heals at 2, 4 and 6 seconds, and the third
        // heal ends the mode.
        if (healTimer < props.healPeriod)
            return;

        megaBro.Heal(props.healLifes);

        source.PlayHealing();

        StartHeal();
        healTimerFull += props.healPeriod;

        if (healTimerFull >= props.maxHealTime)
            CompleteHeal();
    }

    private void CompleteHeal()
    {
        if(OnHealingComplete != null)
            OnHealingComplete();

        isAlreadyWorked = true;
        // Disabling the component stops Update and triggers OnDisable's totem cleanup.
        enabled = false;
        hitBoxCollider.enabled = true;

        Log("Healing completed!");
    }

    private void Log(string line)
    {
        if (isDebug)
            Debug.Log(line);
    }
}
