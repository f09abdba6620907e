/*
 * Drives two Animators for the brain: a main one for walking, attacks and hits, and a separate
 * death Animator that is swapped in. PlayDeath only triggers the main death clip, and
 * PlayDeathProceed, reached from an animation event, then hides the main object and shows the
 * death one. On enable it waits a frame and shows whichever object matches baseEnemy's dead state,
 * setting already_dead true only if the enemy was already dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AngryBrainAnimControl : MobAnimControl
{
    public Enemy baseEnemy;

    public Animator mainAnim;
    public Animator deathAnim;

    public override void Awake()
    {
        base.Awake();
        deathAnim.gameObject.SetActive(false);
    }


    public override void PlayDeath()
    {
        mainAnim.SetTrigger("death");
    }

    public void PlayDeathProceed()
    {
        deathAnim.gameObject.SetActive(true);
        deathAnim.SetBool("already_dead", false);
        mainAnim.gameObject.SetActive(false);
    }

    public override void PlayWalk()
    {
        mainAnim.SetBool("walk", true);
    }

    public override void PlayAttack()
    {
        mainAnim.SetTrigger("attack");
    }

    public override void PlayRebirth()
    {
        deathAnim.gameObject.SetActive(false);
        mainAnim.gameObject.SetActive(true);
    }

    public override void PlayHit()
    {
        mainAnim.SetTrigger("hit");
    }

    private void OnEnable()
    {
        StartCoroutine(SetupDelay());
    }

    private IEnumerator SetupDelay()
    {
        // Deferred one frame, so isDead is read after every OnEnable and Awake of that frame has
        // run.
        yield return null;

        //Check if already died
        if(baseEnemy.isDead)
        {
            mainAnim.gameObject.SetActive(false);
            deathAnim.gameObject.SetActive(true);
            deathAnim.SetBool("already_dead", true);
        }
        else
        {
            mainAnim.gameObject.SetActive(true);
            deathAnim.gameObject.SetActive(false);
            deathAnim.SetBool("already_dead", false);
        }
    }
}
