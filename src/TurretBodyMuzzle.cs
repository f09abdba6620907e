/*
 * Muzzle variant that aims a turret body at its target in the X-Y plane and mirrors the body for
 * targets on the left.
 */
using UnityEngine;

public class TurretBodyMuzzle : TurretMuzzle
{
    public TurretBodyMuzzle(Transform _muzzle, TurretAnimator _animator) : base(_muzzle, _animator)
    {
    }

    protected override void Rotate()
    {
        Vector3 dir = (target.position - muzzle.position).normalized;
        dir.y = 0;
        float x = dir.x;
        float y = dir.z;
        Vector3 direction = new Vector3(x, y, 0);
        muzzle.right = direction;

        Vector3 rotate = muzzle.localEulerAngles;
        rotate.x = 0;
        if (dir.x < 0)
        {
            rotate.y = 180;
            // Mirrored with y at 180 so the 12 degree offset keeps its sense: on the left a local
            // z of 150 becomes 18, while on the right 30 becomes 42.
            rotate.z = 168 - rotate.z;

        }
        else
        {
            rotate.y = 0;
            rotate.z += 12;
        }
        muzzle.localEulerAngles = rotate;
    }
}
