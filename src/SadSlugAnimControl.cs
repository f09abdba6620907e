using System.Collections;
using UnityEngine;

public class SadSlugAnimControl : MobAnimControl
{
    // Ссылка на врага.
    public Enemy baseEnemy;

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


    // Метод анимации Idle.
    public override void PlayIdle()
    {
        mainAnim.SetBool("walk", false);
    }

    // Метод анимации ходьбы.
    public override void PlayWalk()
    {
        mainAnim.SetBool("walk", true);
    }

    // Метод воспроизведения анимации атаки.
    public override void PlayAttack()
    {
        mainAnim.SetTrigger("cast");
    }

    // Метод воспроизведения анимации смерти.
    public override void PlayDeath()
    {
        deathAnim.gameObject.SetActive(true);
        deathAnim.SetBool("already_dead", false);
        mainAnim.gameObject.SetActive(false);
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

    // При активации выполняет проверки на смерть.
    void OnEnable()
    {
        StartCoroutine(SetupDelay());
    }

    private IEnumerator SetupDelay()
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
