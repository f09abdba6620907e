/*
 * Sets up the AudioSource on the same object as a 3D sound with linear falloff between minDistance
 * and maxDistance. It plays clips through that source either as one-shots scaled by the shared SFX
 * volume or as one looping clip.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[ExecuteInEditMode]
public class EnemySFX : MonoBehaviour
{
    public float minDistance = 20;
    public float maxDistance = 30;

    private AudioSource source;

    public bool loop
    {
        get
        {
            return source.loop;
        }
    }

    private void OnEnable()
    {
        Initialize();
    }
    private void OnValidate()
    {
        Initialize();
    }

    /// <summary>
    /// Runs on enable and on every inspector edit, also in edit mode, so changed distances reach
    /// the AudioSource without entering play mode.
    /// </summary>
    private void Initialize()
    {
        source = GetComponent<AudioSource>();
        source.minDistance = minDistance;
        source.maxDistance = maxDistance;
        source.playOnAwake = false;
        source.spatialBlend = 1;
        source.rolloffMode = AudioRolloffMode.Linear;
    }
    public void PlaySFX(AudioClip clip)
    {
        source.PlayOneShot(clip, SoundManager.sfxVolume);
    }
    public void Stop()
    {
        source.Stop();
        source.loop = false;
    }
    /// <summary>
    /// Replaces the source's clip, so only one loop can play at a time; Stop ends it and turns
    /// looping off.
    /// </summary>
    public void PlayLoop(AudioClip clip)
    {
        source.clip = clip;
        source.loop = true;
        source.Play();
    }


}
