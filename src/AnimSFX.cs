/*
 * Lets animation events pick a clip from sounds by index and pass it to the linked enemy for
 * playback; indexes outside the array only log an error.
 */
using UnityEngine;

public class AnimSFX: MonoBehaviour
{
    public AudioClip[] sounds;

    [Space(6)]
    public Enemy baseEnemy;

    public void PlaySFX(int index)
    {
        if(index >= sounds.Length || index < 0)
        {
            Debug.LogError("Index out of range!");
            return;
        }

        baseEnemy.PlaySFX(sounds[index]);
    }
}
