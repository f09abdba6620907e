using System.Collections;
using UnityEngine;

/// <summary>
/// Это состояния, в котором слизерин ждет некоторое время после недавнего восстановления от смерти.
/// </summary>
public class SlytherinState_Resting : SlytherinState
{
    // Общее время ожидания.
    public float restTime = 1f;


    // Метод воспроизведения состояния отдыха.
    public override void PlayState()
    {
        StartRest();
    }

    // Метод остановки состояния отдыха.
    protected override void StopState()
    {
        StopAllCoroutines();
    }

    private void StartRest()
    {
        animController.Stop();
        slytherin.SetActiveColliders(true);

        StartCoroutine("RestAsync");
    }


    // Корутина ожидания.
    private IEnumerator RestAsync()
    {
        yield return new WaitForSeconds(restTime);

        slytherin.SetWalkingState();
    }
}
