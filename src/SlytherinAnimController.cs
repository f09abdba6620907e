using UnityEngine;

public class SlytherinAnimController : MobAnimControl
{
    // Ссылка на аниматор.
    public Animator anim;
    // Ссылка на врага.
    public Enemy baseEnemy;
    // Ссылка на транс обджект скина смерти.
    public GameObject deathSkin;
    // Ссылка на транс обджект основного скина.
    public GameObject mainSkin;
    // Партиклы подкопа. Показываются только во время подкопа и отключаются, если слизерен в кадре.
    public GameObject undrgrndFX;

    // Название аниматора состояния "жив/мертв" (переменная boolean).
    private const string IS_ALIVE_BOOLEAN = "is_alive";


    // При запуске объекта
    public override void Awake()
    {
        // Вызываем родительский метод
        base.Awake();
        // По умолчанию назначаем что слизерен не мертвый.
        anim.SetBool("already_dead", false);
    }


    // Мметод, останавливающий воспроизведение ходьбы.
    public void Stop()
    {
        anim.SetBool("walk", false);
    }

    // Метод, воспроизводящий анимацию ходьбы.
    public void Walk()
    {
        anim.SetBool("walk", true);
    }


    // Метод анимации получения урона.
    public void Hit()
    {
        anim.SetTrigger("hit");
        undrgrndFX.SetActive(true);         // Активируем партиклы подкопа.
    }


    // Метод анмимации смерти.
    public void Death()
    {
        anim.SetBool(IS_ALIVE_BOOLEAN, false);          // Назначаем что слизерен не жив.

        anim.ResetTrigger("appear");                // Сбрасываем все тригеры, чтобы анимация смерти могла
        anim.ResetTrigger("disappear");             // воспроизвестись полностью.
        anim.ResetTrigger("hit");

        anim.SetTrigger("death");
    }

    // Метод, воспроизводящий анимацию атаки (слизерен подпрыгивает).
    public void Attack()
    {
        anim.SetTrigger("attack");
    }


    // Метод, воспроизводящий анимацию восстановления.
    public void Rebirth()
    {
        anim.SetTrigger("rebirth");
        anim.SetBool("already_dead", false);
        anim.SetBool(IS_ALIVE_BOOLEAN, true);
    }


    // Воспроизводит анимацию всплытия.
    public void Appear()
    {
        anim.SetBool("walk", false);
        anim.SetTrigger("appear");
        undrgrndFX.SetActive(false);
    }

    // Воспроизводит анимацию подкопа.
    public void Disappear()
    {
        anim.SetTrigger("disappear");
        undrgrndFX.SetActive(true);        // Активируем партиклы подкопа.
    }

    // При активации игрового обджекта, выполняем код проверки на смерть слизерена.
    void OnEnable()
    {
        if (baseEnemy.isDead)
        {
            anim.SetBool("already_dead", true);
            return;
        }
        anim.SetBool("already_dead", false);
    }


    // Метод, сбрасывающий все тригеры.
    public void ResetAllTriggers()
    {
        anim.ResetTrigger("attack");
        anim.ResetTrigger("hit");
        anim.ResetTrigger("appear");
        anim.ResetTrigger("disappear");
        anim.ResetTrigger("death");
        anim.ResetTrigger("rebirth");
    }
}
