/*
 * Drives a turret's Animator: Play methods set the idle bool or fire triggers, death also spawns a
 * particle effect, and a turret enabled while its Enemy is dead gets a dead pose one frame later.
 * Wake-up and shot handlers forward to a lazily created TurretAnimatorEvents object shared through
 * GetEventHandler.
 */
using System.Collections;
using UnityEngine;

public class TurretAnimator : MonoBehaviour
{
   
    private TurretAnimatorEvents events;
    private Animator animator;
    private const string TRIGGER_DEATH = "death";
    private const string TRIGGER_SHOT = "shot";
    private const string TRIGGER_ALREADY_DEAD = "already_dead";
    private const string BOOLEAN_IDLE = "idle";
    private Enemy baseEnemy;
    public ParticleSystem fxDeathPref;

    // Life cycle

    private void Awake()
    {
        Initialize();
    }

    // Initialize

    private void Initialize()
    {
        animator = GetComponent<Animator>();
        baseEnemy = GetComponentInParent<Enemy>();
        TryToCreateEventsHandler();
    }

    private void TryToCreateEventsHandler()
    {
        // Created lazily so GetEventHandler works even if it is called before Awake; the null
        // check keeps that first instance instead of replacing it.
        if (events == null)
        {
            events = new TurretAnimatorEvents();
        }
    }

    private void OnEnable()
    {
        StartCoroutine(OnEnableDelay());
    }

    private IEnumerator OnEnableDelay()
    {
        // Waits one frame before reading isDead, so the check sees the enemy's state after that
        // frame rather than at the moment of enabling.
        yield return null;
        //Если при включении враг уже мертв
        if (baseEnemy.isDead)
        {
            SetTrigger(TRIGGER_ALREADY_DEAD);
        }
    }

    private void SetTrigger(string triggerName)
    {
        animator.SetTrigger(triggerName);
    }

    public void PlayIdle()
    {
        animator.SetBool(BOOLEAN_IDLE, true);
    }

    private void Handle_WokeUpTriggered()
    {
        events.NotifyAboutWakeUp();
    }

    public void PlaySleep()
    {
        animator.SetBool(BOOLEAN_IDLE, false);
    }

    public void PlayShot()
    {
        SetTrigger(TRIGGER_SHOT);
    }

    private void Handle_ShootTriggered()
    {
        events.NotifyAboutShooted();
    }

    public void PlayDeath()
    {
        ResetAllTriggers();
        SetTrigger(TRIGGER_DEATH);
        MakeDeathFX();
    }

    private void MakeDeathFX()
    {
        // Spawned without a parent, so the effect stays in the scene after the turret is disabled
        // or destroyed.
        var instance = Instantiate(fxDeathPref);
        instance.transform.position = transform.position;
    }

    public void Rebirth()
    {
        ResetAllTriggers();
        animator.SetBool(BOOLEAN_IDLE, true);
    }

    private void ResetAllTriggers()
    {
        // Idle is cleared along with the triggers, so Rebirth sets it back to true afterwards.
        animator.SetBool(BOOLEAN_IDLE, false);
        animator.ResetTrigger(TRIGGER_SHOT);
        animator.ResetTrigger(TRIGGER_ALREADY_DEAD);
    }

    public TurretAnimatorEvents GetEventHandler()
    {
        TryToCreateEventsHandler();
        return events;
    }
}
