/*
 * Drives a tank enemy's Animator through a walk bool and hit and attack triggers. On death it
 * swaps the animated model for a death effect, and rebirth swaps them back.
 */
using UnityEngine;
using System.Collections;

public class TankAnimController : MobAnimControl
{
    public Enemy baseEnemy;
    public Animator mainAnim;
    public GameObject deathFX;
    public AnimationClip attack;


    public override void PlayIdle()
    {
        mainAnim.SetBool("walk", false);
    }
    public override void PlayDeath()
    {
        mainAnim.gameObject.SetActive(false);
        deathFX.SetActive(true);
    }
    public override void PlayWalk()
    {
        mainAnim.SetBool("walk", true);
    }
    public override void PlayHit()
    {
        mainAnim.SetTrigger("hit");
    }
    public override void PlayAttack()
    {
        mainAnim.SetTrigger("attack");
    }
    public override void PlayRebirth()
    {
        mainAnim.gameObject.SetActive(true);
        deathFX.SetActive(false);
    }

    /// <summary>
    /// Clears pending triggers and walking so a re-enabled tank does not replay a stale hit or
    /// attack.
    /// </summary>
    private void OnDisable()
    {
        mainAnim.ResetTrigger("hit");
        mainAnim.ResetTrigger("attack");
        mainAnim.SetBool("walk", false);
    }
    private void OnEnable()
    {
        StartCoroutine(SetupDelay());
    }
    /// <summary>
    /// Waits one frame before reading baseEnemy.isDead, then shows the model only for a living
    /// tank.
    /// </summary>
    IEnumerator SetupDelay()
    {
        yield return null;
        if(baseEnemy.isDead)
        {
            mainAnim.gameObject.SetActive(false);
        }
        else
        {
            mainAnim.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Length in seconds of the assigned attack clip.
    /// </summary>
    public float GetAttackTIme()
    {
        return attack.length;
    }
   
}
