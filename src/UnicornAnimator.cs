/*
 * Turns Unicorn state changes into Animator triggers, and faces the model left or right by setting
 * its local yaw. On each enable it looks up its Animator and parent Unicorn once. One frame later
 * it sends the already_dead trigger if the unicorn is dead, so a re-enabled corpse keeps its dead
 * pose. ResetAllAnimations, called on rebirth, clears every pending trigger before firing reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnicornAnimator : MonoBehaviour
{
    public ParticleSystem deathFX;

    private Animator animator;
    private Unicorn unicorn;

    /// <summary>
    /// A local yaw of 180 faces the model left and 0 faces it right; only the Y rotation changes.
    /// </summary>
    private Vector3 leftSide = new Vector3(0, 180, 0);
    private Vector3 rightSide = new Vector3(0, 0, 0);

    /// <summary>
    /// The lookups happen once, although OnEnable runs on every enable.
    /// </summary>
    private bool isInitialized;

    #region Triggers
    private const string TRIGGER_AGGRESSIVE = "aggressive";
    private const string TRIGGER_RUN = "run";
    private const string TRIGGER_BRAKING = "braking";
    private const string TRIGGER_IDLE = "idle";
    private const string TRIGGER_WALK = "walk";
    private const string TRIGGER_HIT = "hit";
    private const string TRIGGER_RESET = "reset";
    private const string TRIGGER_DEATH = "death";
    private const string TRIGGER_ALREADY_DEAD = "already_dead";
    #endregion

    private void OnEnable()
    {
        Initialize();
        StartCoroutine(SetupDelay());
    }
    private void Initialize()
    {
        if(!isInitialized)
        {
            animator = GetComponent<Animator>();
            unicorn = GetComponentInParent<Unicorn>();
            isInitialized = true;
        }
    }
    /// <summary>
    /// Reads isDead one frame after enabling rather than inside OnEnable itself.
    /// </summary>
    IEnumerator SetupDelay()
    {
        yield return null;
        if (unicorn.isDead)
        {
            animator.SetTrigger(TRIGGER_ALREADY_DEAD);
        }
    }
    public void PlayIdle()
    {
        animator.SetTrigger(TRIGGER_IDLE);
    }
    public void PlayAggressive()
    {
        animator.SetTrigger(TRIGGER_AGGRESSIVE);
    }
    public void PlayRun()
    {
        animator.SetTrigger(TRIGGER_RUN);
    }
    public void PlayBraking()
    {
        animator.SetTrigger(TRIGGER_BRAKING);
    }
    public void PlayWalk()
    {
        animator.SetTrigger(TRIGGER_WALK);
    }
    public void PlayHit()
    {
        animator.SetTrigger(TRIGGER_HIT);
    }
    /// <summary>
    /// The death particles play together with the trigger.
    /// </summary>
    public void PlayDeath()
    {
        animator.SetTrigger(TRIGGER_DEATH);
        deathFX.Play();
    }
    public void TurnLeft()
    {
        transform.localEulerAngles = leftSide;
    }
    public void TurnRight()
    {
        transform.localEulerAngles = rightSide;
    }
    /// <summary>
    /// Clearing queued triggers first keeps an old hit or death from firing after the reset state
    /// starts.
    /// </summary>
    public void ResetAllAnimations()
    {
        animator.ResetTrigger(TRIGGER_AGGRESSIVE);
        animator.ResetTrigger(TRIGGER_RUN);
        animator.ResetTrigger(TRIGGER_BRAKING);
        animator.ResetTrigger(TRIGGER_IDLE);
        animator.ResetTrigger(TRIGGER_WALK);
        animator.ResetTrigger(TRIGGER_HIT);
        animator.ResetTrigger(TRIGGER_DEATH);
        animator.ResetTrigger(TRIGGER_ALREADY_DEAD);

        animator.SetTrigger(TRIGGER_RESET);
    }

}
