/*
 * Base behaviour for items that pause the game while they are active. Activate pauses and plays
 * the interact sound, Deactivate only unpauses, and subclasses add their own setup by overriding
 * Initialize, which Awake reaches through BaseInitialize.
 */
using UnityEngine;

public class ActivatedItemPaused : MonoBehaviour
{

	protected ActivatedItemPaused myself = null;

	#region INIT:
	protected virtual void Awake()
	{
		BaseInitialize();
	}

	void BaseInitialize()
	{
		myself = GetComponent<ActivatedItemPaused>();
        Initialize();
	}

	protected virtual void Initialize()
	{

	}
	#endregion

	public virtual void Activate()
	{
        PauseManager.pause();
        MakeActivateSound();
    }

    protected void MakeActivateSound()
	{
		SFXManager.instance.PlayInteractSFX();
	}

    public virtual void Deactivate()
	{
        PauseManager.unpause();
    }
}
