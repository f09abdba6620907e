using UnityEngine;

/// <summary>
/// Этот класс обрабатывает тригеры, срабаывающие в анимациях тихоходки.
/// </summary>
public class SlowboatAnimTrigger : MonoBehaviour
{
    public Slowboat slowboat;


    // Сбрасывает состояние атаки тихоходки.
    public void ResetAttacking()
    {
        slowboat.ResetAttack();
    }

    // Метод выстрела.
    public void Shot()
    {
        slowboat.Shot();
    }
}
