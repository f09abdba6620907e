/*
 * A static hub lets animation code announce moments such as shots, appearance, death and collider
 * toggles. Boss parts subscribe to it without holding references to each other. Each NotifyAbout
 * method raises its event only when something is subscribed, so a call with no listeners does
 * nothing. Because the events are static, subscribers stay referenced until they remove their
 * handlers, as MegaBro and MegaBroSkinController do in OnDestroy.
 */
using UnityEngine;

public class MegaBroAnimatorEvents {

	/// <summary>
	/// Each event has its own parameterless delegate type, so handlers take no arguments.
	/// </summary>
	public delegate void ShootTriggered();
    public static event ShootTriggered OnShootTriggered;

    public delegate void DisappearanceTriggered();
    public static event DisappearanceTriggered OnDisappearedTriggered;
    
    public delegate void NeedTurnOffColliders();
    public static event NeedTurnOffColliders OnNeedTurnOffColliders;

    public delegate void NeedTurnOnColliders();
    public static event NeedTurnOnColliders OnNeedTurnOnColliders;

    public delegate void AppearanceTriggered();
    public static event AppearanceTriggered OnAppearedTriggered;

    public delegate void DeathTriggered();
    public static event DeathTriggered OnDeathTriggered;

    public delegate void HitUltimateTriggered();
    public static event HitUltimateTriggered OnHitUltimateTriggered;

    public delegate void CastTriggered();
	public static event CastTriggered OnCastTriggered;
	
    public delegate void SwitchStateFXTriggered();
	public static event SwitchStateFXTriggered OnSwitchStateFXTriggered;
	
	#region Notifiers

	/// <summary>
	/// The null check skips raising when no handler is attached, because invoking a null event
	/// would throw.
	/// </summary>
	public static void NotifyAboutShootTriggered()
	{
		if(OnShootTriggered != null)
		{
			OnShootTriggered();
		}
	}
    
	public static void NotifyAboutDisappearanceTriggered()
	{
		if(OnDisappearedTriggered != null)
		{
			OnDisappearedTriggered();
		}
	}

	public static void NotifyAboutAppearanceTriggered()
	{
		if(OnAppearedTriggered != null)
		{
			OnAppearedTriggered();
		}
	}

	public static void NotifyAboutDeathTriggered()
	{
		if(OnDeathTriggered != null)
		{
			OnDeathTriggered();
		}
	}

	public static void NotifyAboutHitUltimateTriggered()
	{
		if(OnHitUltimateTriggered != null)
		{
			OnHitUltimateTriggered();
		}
	}
	
	public static void NotifyAboutTurnOnColliders()
	{
		if(OnNeedTurnOnColliders != null)
		{
			OnNeedTurnOnColliders();
		}
	}
	
	public static void NotifyAboutTurnOffColliders()
	{
		if(OnNeedTurnOffColliders != null)
		{
			OnNeedTurnOffColliders();
		}
	}

	public static void NotifyAboutCastTriggered()
	{
		if(OnCastTriggered != null)
		{
			OnCastTriggered();
		}
	}
	
	public static void NotifyAboutSwitchStateFXTriggered()
	{
		if(OnSwitchStateFXTriggered != null)
		{
			OnSwitchStateFXTriggered();
		}
	}

	#endregion
}
