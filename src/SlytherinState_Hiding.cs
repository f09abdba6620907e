using UnityEngine;

/// <summary>
/// Состояние, в котором слизерин скрывается под землю. Включает в себя анимацию "disappear".
/// </summary>
public class SlytherinState_Hiding : SlytherinState
{
    // Метод для воспроизведения состояния.
    public override void PlayState()
    {
        animController.Disappear();
    }

    // Метод для остановки выполнения состояния.
    protected override void StopState()
    {

    }


    // Метод обработки тригера в анимации (по окончании исчезновения).
    public override void AnimTriggered()
    {
        // Назначаем состояние ходьбы под землей.
        slytherin.SetWalkingUndergroundState();
    }
}
