/*
 * Switches the Sweety's visuals between a main animator for idle, walk, attack and hit, and a
 * separate death animator with particles shown after death. On enable it resynchronizes which
 * animator is active with the enemy's isDead flag.
 */
using System.Collections;
using UnityEngine;

public class SweetyAnimControl : MobAnimControl
{
    [Space(6)]
    public Animator mainAnim;
    public Animator deathAnim;
    public Enemy baseEnemy;
    public GameObject deathParticles;

    public override void Awake()
    {
        base.Awake();
        deathAnim.gameObject.SetActive(false);
        deathParticles.SetActive(false);
    }

    public override void PlayIdle()
    {
        mainAnim.SetBool("walk", false);
    }

    public override void PlayWalk()
    {
        mainAnim.SetBool("walk", true);
    }

    public override void PlayAttack()
    {
        mainAnim.SetTrigger("attack");
    }

    public override void PlayDeath()
    {
        mainAnim.gameObject.SetActive(false);
        deathAnim.gameObject.SetActive(true);

        deathParticles.SetActive(true);
    }

    public override void PlayRebirth()
    {
        mainAnim.gameObject.SetActive(true);
        deathAnim.gameObject.SetActive(false);
        deathParticles.SetActive(false);
    }

    public override void PlayHit()
    {
        mainAnim.SetTrigger("hit");
    }

    void OnEnable()
    {
        StartCoroutine(SetupDelay());
    }

    /// <summary>
    /// Runs one frame after enabling; a dead Sweety gets the death animator with already_dead set,
    /// a living one the main animator, and the particles stay hidden either way.
    /// </summary>
    IEnumerator SetupDelay()
    {
        yield return null;

        //Hide particles
        deathParticles.SetActive(false);

        if (baseEnemy.isDead)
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
