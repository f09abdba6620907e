/*
 * Base aiming helper for turrets, built as a plain class from a muzzle transform and a turret
 * animator. It subscribes to the animator's wake-up event to become active. Once active,
 * UpdateState turns the muzzle toward the set target through Rotate, which subclasses override.
 */
using UnityEngine;

public class TurretMuzzle
{
    protected Transform muzzle;
    protected Transform target;
    protected TurretAnimatorEvents eventHandler;
    protected bool isActive;

    /// <summary>
    /// Leaves every field unset and subscribes to nothing, so such a muzzle becomes active only
    /// through a direct Activate call.
    /// </summary>
    protected TurretMuzzle() { }

    public TurretMuzzle(Transform _muzzle, TurretAnimator _animator)
    {
        muzzle = _muzzle;
        eventHandler = _animator.GetEventHandler();
        SignOnWokeUpEvent();
    }

    private void SignOnWokeUpEvent()
    {
        eventHandler.OnTurretWokeUp += Activate;
    }
    public void Activate()
    {
        isActive = true;
    }
    public void Deactivate()
    {
        isActive = false;
    }

    private void OnDestroy()
    {
        UnsignOnWokeUpEvent();
    }

    private void UnsignOnWokeUpEvent()
    {
        eventHandler.OnTurretWokeUp -= Activate;
    }

    public void SetTarget(Transform _target)
    {
        target = _target;
    }

    public void UpdateState()
    {
        if(CanRotate())
        {
            Rotate();
        }
    }
    private bool CanRotate()
    {
        return isActive && muzzle != null && target != null;
    }
    protected virtual void Rotate()
    {
        Debug.Log("Rotating muzzle: " + muzzle.name);
    }
}
