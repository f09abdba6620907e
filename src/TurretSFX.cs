/*
 * Serializable set of turret clips, each played as a one-shot through the assigned EnemySFX
 * component.
 */
using UnityEngine;

[System.Serializable]
public class TurretSFX
{
    public AudioClip wakeUpSFX, shotSFX, deathSFX;

    [SerializeField, Space]
    private EnemySFX enemySFX;

    public void PlayWakeUpSFX()
    {
        enemySFX.PlaySFX(wakeUpSFX);
    }
    public void PlayShotSFX()
    {
        enemySFX.PlaySFX(shotSFX);
    }
    public void PlayDeathSFX()
    {
        enemySFX.PlaySFX(deathSFX);
    }

}
