/*
 * Aims the hand gun from axis input. Each call turns the separate muzzle and the body transform,
 * preferring the auto-aim zone's nearest direction over raw input except under Web control. When
 * no direction is available, it faces right or left by the sign of the last nonzero horizontal
 * input. The body's right axis is then passed to the body rotation animation.
 */
using UnityEngine;

public class HandGun : MonoBehaviour
{
    public Transform separateMuzzle;
	public BodyRotationAnim bodyRotation;
    public AutoAimZone aim;

    private Transform myTransform;

    /// <summary>
    /// Holds the last nonzero horizontal input. Its sign picks the idle facing, and zero counts as
    /// right.
    /// </summary>
    private float oldX;

    private void Awake()
    {
        myTransform = transform;
    }

    public void InputControlGun(float horizontal, float vertical)
    {
        // Input lies in the screen plane, with horizontal on x and vertical on y.
        Vector3 newDir = new Vector3(horizontal, vertical, 0).normalized;
        RotateMuzzle(newDir);
        RotateBody(newDir);

        if (horizontal != 0)
            oldX = horizontal;
    }

    private void RotateBody(Vector3 dir)
    {
        Vector3 aimDirection = Vector3.zero;
        // Auto-aim steers the body only off Web control and outside SaveMeSystem. In every other
        // case aimDirection stays zero, so the standard rotation is used.
        if (InputControl.instance.controlType != ControlType.Web || SaveMeSystem.isActive)
        {
            if (!SaveMeSystem.isActive)
            {
                aimDirection = aim.GetNearDirection();
                // Flattened to the ground plane. A zero vector falls back to input-based rotation.
                aimDirection.y = 0;
            }

            if (aimDirection == Vector3.zero)
            {
                RotateBodyStandard(dir);
            }
            else
            {
                RotateBodyNotStandart(aimDirection);
            }
        }
        else
        {
            RotateBodyStandard(dir);
        }

        bodyRotation.SetRotation(myTransform.right, Vector3.down);
    }

    private void RotateBodyStandard(Vector3 dir)
    {
        if (dir == Vector3.zero)
        {
            if (oldX >= 0f)
                myTransform.right = Vector3.right;
            else
                myTransform.right = Vector3.left;
        }
        else
        {
            myTransform.right = dir;
        }
    }

    private void RotateBodyNotStandart(Vector3 dir)
    {
        float x = dir.x;
        // Maps the ground-plane aim (x, z) into the body's screen plane (x, y). For example, aim
        // (1, 0, -1) gives right = (1, -1, 0).
        float y = dir.z;

        Vector3 newDir = new Vector3(x, y, 0);
        myTransform.right = newDir;
        if (newDir != Vector3.zero)
            dir = newDir.normalized;
    }

    /// <summary>
    /// The muzzle works in the ground plane. For example, input (0, 1) becomes forward (0, 0, 1)
    /// through GetMuzzleDirection.
    /// </summary>
    private void RotateMuzzle(Vector3 dir)
    {
        Vector3 newDir = Vector3.zero;
        if (InputControl.instance.controlType != ControlType.Web)
        {
            newDir = aim.GetNearDirection();
            newDir.y = 0;
            if (newDir == Vector3.zero)
            {
                newDir = GetMuzzleDirection(dir);
            }
        }
        else
        {
            newDir = GetMuzzleDirection(dir);
        }

        // Still zero when neither aim nor input gives a direction, so the muzzle faces sideways by
        // the sign of oldX.
        if (newDir == Vector3.zero)
        {
            if (oldX >= 0f)
                newDir = Vector3.right;
            else
                newDir = Vector3.left;
        }
        separateMuzzle.forward = newDir.normalized;
    }

    private Vector3 GetMuzzleDirection(Vector3 inputDir)
    {
        float dirX = inputDir.x;
        float dirZ = inputDir.y;
        return new Vector3(dirX, 0, dirZ);
    }
}
