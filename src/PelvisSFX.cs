/*
 * Step plays the lab step clip through the shared SFX manager.
 */
using UnityEngine;

public class PelvisSFX : MonoBehaviour
{
    public AudioClip labBiomStepSFX;
    public AudioClip libBiomStepSFX;
    public AudioClip canalBiomStepSFX;

    private void Step()
    {
        SFXManager.PlaySFX(labBiomStepSFX);
    }
}
