/*
 * Tutorial form of the exit. Activate skips the cleared-floor check, and the out-sucker is
 * switched on before makeIn runs. When the sucker reports goneIn, session currency is saved, the
 * home scene loads, the TUTOR_COMPLETE pref is set to 1 and a training-complete analytics event is
 * sent, with no win popup. The empty FixedUpdate override stops the base class from tinting the
 * floor tile.
 */
using Quasatec;
using Quasatec.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZenroTia;

public class ExitRoomTutorial : ExitRoom
{
    public override void Activate()
    {
        if (isActivated) return;

        TryToTransitNextFloor();
    }

    protected override void TryToTransitNextFloor()
    {
        isActivated = true;

        SFXManager.instance.PlayInteractSFX();
        MakeInSucker();
    }

    private void MakeInSucker()
    {
        outSucker.gameObject.SetActive(true);
        outSucker.goneInEvent += OnSuckerIn;
        outSucker.makeIn();
    }

    private void OnSuckerIn()
    {
        outSucker.goneInEvent -= OnSuckerIn;
        SaveStuff();
        LoadHomeScene();
        SaveTutorialInfo();
    }

    private void SaveTutorialInfo()
    {
        PlayerPrefs.SetInt("TUTOR_COMPLETE", 1);
        Analitycs.instance.RegisterTrainingCompleteEvent();
    }

    protected override void FixedUpdate()
    {
    }
}
