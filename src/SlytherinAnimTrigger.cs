using UnityEngine;

/// <summary>
/// Этот класс обрабатывает тригеры, которые срабатывают по ходу анимаций слизерина.
/// </summary>
public class SlytherinAnimTrigger : MonoBehaviour
{
    public Slytherin baseEnemy;


    // Метод, обрабатывающий тригер выстрела.
    public void ShotTrigger()
    {
        baseEnemy.StateTriggered();
    }


    // Тригер (событие), срабатывает когда анимация закинчивается.
    public void Disappeared()
    {
        baseEnemy.SetWalkingUndergroundState();         // назначаем состояние хождения под землей.
        baseEnemy.StateTriggered();                     // Вызывает обработку события в самом состянии. (see code: SlytherinState.cs).
    }

    // Метод, обрабатывающий завершение анимации всплытия.
    public void Appeared()
    {
        // Вызывает обработку события в самом состянии. (see code: SlytherinState.cs).
        baseEnemy.StateTriggered();             // Состояние всплытия ничего более не обрабатывает. 
                                                // Само выбирает состояние для переключения.
    }


    // Методы для быстрой активации выключателей коллайдеров удара/
    public void ActivateTriggers()
    {
        baseEnemy.SetActiveColliders(true);
    }

    public void DeactivateTriggers()
    {
        baseEnemy.SetActiveColliders(false);
    }
}
