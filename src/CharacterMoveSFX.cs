/*
 * Plays one randomly chosen step clip through the shared SFX manager.
 */
using UnityEngine;

public class CharacterMoveSFX : MonoBehaviour
{
    public AudioClip[] stepSounds;

    public void PlayRandomStep()
    {
        SFXManager.PlaySFX(GetRandomStep());
    }

    private AudioClip GetRandomStep()
    {
        // The integer Range excludes its upper bound, so the index stays in range; an empty array
        // would throw.
        int index = Random.Range(0, stepSounds.Length);
        return stepSounds[index];
    }
}
