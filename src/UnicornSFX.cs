/*
 * Sound front for the unicorn: it sends running as a loop, and aggressive, braking and death clips
 * as one-shots, to the EnemySFX on the same object.
 */
using UnityEngine;

public class UnicornSFX : MonoBehaviour
{
    private EnemySFX player;
    [SerializeField] private AudioClip runSFX;
    [SerializeField] private AudioClip aggressiveSFX;
    [SerializeField] private AudioClip brakingSFX;
    [SerializeField] private AudioClip deathSFX;

    // Use this for initialization
    void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        player = GetComponent<EnemySFX>();
    }
    public void PlayRun()
    {
        Debug.Log("Sound manager sfx: " + SoundManager.sfxVolume);
        player.PlayLoop(runSFX);
    }
    /// <summary>
    /// AudioSource.Stop also cuts off one-shots still playing on this shared source.
    /// </summary>
    public void StopRun()
    {
        player.Stop();
    }
    public void PlayAggressive()
    {
        player.PlaySFX(aggressiveSFX);
    }
    public void PlayBraking()
    {
        player.PlaySFX(brakingSFX);
    }
    public void PlayDeath()
    {
        player.PlaySFX(deathSFX);
    }
}
