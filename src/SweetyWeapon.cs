/*
 * Aims the Sweety's gun at the target handed over by Sweety.SetTarget: each frame the flattened
 * direction to it turns the muzzle and the gun pivot, and the sprite flips when aiming left. With
 * no target nothing turns.
 */
using UnityEngine;

public class SweetyWeapon : MonoBehaviour
{
    public Transform characterModel;
    public Transform gunRotatePivot;
    public Transform separateMuzzle;
    public SpriteRenderer gunSprite;

    Transform target;

    public void SetTarget(Transform _target)
    {
        target = _target;
    }

    void Update()
    {
        if (target == null)
        {
            return;
        }
        Vector3 dir = (target.position - gunRotatePivot.position).normalized;
        RotateMuzzle(dir);
    }

    //Rotate gun sprite (up or down)
    void RotateWeapon(Vector3 dir)
    {
        // Maps the ground direction (x, z) onto the sprite plane (x, y) and clears local x
        // rotation; e.g. a target straight left gives (-1, 0, 0) and flipY true.
        float x = dir.x;
        float y = dir.z;
        Vector3 v3 = new Vector3(x, y, 0);
        gunRotatePivot.right = v3;
        v3 = gunRotatePivot.localEulerAngles;
        v3.x = 0;

        gunRotatePivot.localEulerAngles = v3;

        if (dir.x >= 0f)
        {
            //Right side - no flip
            gunSprite.flipY = false;
        }
        else
        {
            //Left side - flip the sprite
            gunSprite.flipY = true;
        }
    }

    //Rotate muzzle (shot direction)
    void RotateMuzzle(Vector3 dir)
    {
        //Ignore y for muzzle
        Vector3 finalDir = dir;
        finalDir.y = 0f;
        separateMuzzle.right = finalDir.normalized;
        RotateWeapon(finalDir);
    }
}
