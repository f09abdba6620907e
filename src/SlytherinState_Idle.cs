using UnityEngine;

/// <summary>
/// Состояние, в котором слизерин бездействует. Включает в себя анимацию Idle.
/// </summary>
[System.Serializable]
public class SlytherinState_Idle : SlytherinState
{
    // Метод для воспроизведения состояния.
    public override void PlayState()
    {

    }

    // Метод для остановки выполнения состояния.
    protected override void StopState()
    {

    }
}
