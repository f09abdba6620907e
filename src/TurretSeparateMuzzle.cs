/*
 * Muzzle variant that points its own transform's right axis at the target, flattened to the ground
 * plane.
 */
using UnityEngine;

public class TurretSeparateMuzzle : TurretMuzzle
{
    public TurretSeparateMuzzle(Transform _muzzle, TurretAnimator _animator) : base(_muzzle, _animator)
    {
    }

    protected override void Rotate()
    {
        Vector3 dir = (target.position - muzzle.position).normalized;
        dir.y = 0;
        muzzle.right = dir;
    }
}
