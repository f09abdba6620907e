/*
 * Plays named boss sound clips through the EnemySFX on the same object, which Awake caches.
 */
using UnityEngine;

public class MegaBroSounds : MonoBehaviour {

	public AudioClip walk;
	public AudioClip castTotems;
	public AudioClip appearance;
	public AudioClip disappearance;
	public AudioClip healing;
    public AudioClip rocketShot;
    public AudioClip energyShot;
	public AudioClip[] laughSounds;
    
    private EnemySFX source;

	void Awake ()
    {
        Initialize();
    }

    private void Initialize()
    {
    	source = GetComponent<EnemySFX>();
    }

    public void PlayWalk()
    {
    	source.PlaySFX(walk);
    }

	public void PlayCastTotemsSFX()
	{
		source.PlaySFX(castTotems);
	}

	public void PlayAppearanceSFX()
	{
		source.PlaySFX(appearance);
	}

	public void PlayDisappearanceSFX()
	{
		source.PlaySFX(disappearance);
	}

	public void PlayHealing()
	{
		source.PlaySFX(healing);
	}

	public void PlayRocketShot()
	{
		source.PlaySFX(rocketShot);
	}

	public void PlayEnergyShot()
	{
		source.PlaySFX(energyShot);
	}
	
	/// <summary>
	/// Plays whatever clip the caller passes, for shots that have no fixed clip here.
	/// </summary>
	public void PlayCistomShot(AudioClip shotSFX)
	{
		source.PlaySFX(shotSFX);
	}

	/// <summary>
	/// Picks a random laugh; the int Random.Range excludes its max, so indices run from 0 to
	/// Length-1.
	/// </summary>
	public void PlayLaughSFX()
	{
		int rnd = Random.Range(0, laughSounds.Length);
		source.PlaySFX( laughSounds[rnd] );
	}
}
