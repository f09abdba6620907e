using System.Collections;
using UnityEngine;

public class SlowboatAnimControl : MobAnimControl
{
    // Ссылка на врага.
    public Enemy baseEnemy;
    // Ссылка на клип смерти.
    public AnimationClip deathClip;

    [Space(6)]
    // Ссылка на основной аниматор.
    public Animator mainAnim;
    // Ссылка на аниматор трупа.
    public Animator deathAnim;


    public override void Awake()
    {
        base.Awake();

        deathAnim.gameObject.SetActive(false);
    }


    // Метод анимации Idle. С закрытым ртом.
    public override void PlayIdle()
    {
        mainAnim.SetBool("walk", false);
    }

    // Метод анимации ходьбы. С открытым ртом.
    public override void PlayWalk()
    {
        mainAnim.SetBool("walk", true);
    }

    // Метод воспроизведения анимации атаки. Открытие рта, выстрел (назначается из скрипта).
    public override void PlayAttack()
    {
        mainAnim.SetTrigger("attack");
    }

    // Метод воспроизведения анимации смерти. Смерть и анимация туши.
    public override void PlayDeath()
    {
        mainAnim.gameObject.SetActive(false);
        deathAnim.gameObject.SetActive(true);
    }

    // Возврщает время проигрывания смерти.
    public float GetDeathTime()
    {
        return deathClip.length;
    }

    // Метод запуска анимации восстановления.
    public override void PlayRebirth()
    {
        mainAnim.gameObject.SetActive(true);
        deathAnim.gameObject.SetActive(false);
    }

    // Метод воспроизведения анимации получения урона.
    public override void PlayHit()
    {
        mainAnim.SetTrigger("hit");
    }



    // При активации главного гейм обджекта проверяем код на смерть врага.
    void OnEnable()
    {
        StartCoroutine(CheckLiveDelay());
    }

    // Используем корутину только из-за того что метод Enemy.Start() работает не сразу,
    // а нам нужно проверить метод после вызова Enemy.Start().
    private IEnumerator CheckLiveDelay()
    {
        yield return null;      // Дожидаемся выполнения метода Start в Enemy.cs.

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
