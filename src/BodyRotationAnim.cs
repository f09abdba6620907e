/*
 * Poses the body from an aim direction. The angle to a reference downward vector picks a frame of
 * an animator state, and the body's local yaw flips between 0 and 180 depending on the sign of the
 * direction's x and the pelvis's current yaw. It also fires the shot and hit triggers.
 */
using UnityEngine;

public class BodyRotationAnim : MonoBehaviour
{
    public Animator animator;
    public Transform pelvis;
    public string stateName = "Rotate";

    private Vector3 left = Vector3.zero;
    private Vector3 right = new Vector3(0, 180, 0);

    private float value;

    private Transform body;

    private void Awake()
    {
        body = transform;
    }

    public void SetRotation(Vector3 localDir, Vector3 verticalDown)
    {
        if (!gameObject.activeInHierarchy)
            return;

        float angle = Vector3.Angle(localDir, verticalDown);
        // For example, an angle of 90 degrees gives 0.5, so the state is shown at half its
        // normalized time on layer 0, and it is set again on every call.
        value = Mathf.Clamp(angle / 180f, 0f, 1f);

        animator.Play(stateName, 0, value);

        // With the pelvis at yaw 0, positive x turns the body to 180 and negative x keeps it at 0;
        // with the pelvis at 180 the mapping is reversed. The yaw is tested by exact float
        // equality.
        if (localDir.x >= 0)
        {
            if (pelvis.localEulerAngles.y == left.y)
                RotateTo(right);
            else
                RotateTo(left);
        }
        else
        {
            if (pelvis.localEulerAngles.y == left.y)
                RotateTo(left);
            else
                RotateTo(right);
        }
    }

    private void RotateTo(Vector3 side)
    {
        Vector3 eulers = body.localEulerAngles;
        eulers.y = side.y;
        body.localEulerAngles = eulers;
    }

    public void Shot()
    {
        animator.SetTrigger("shot");
    }

    public void Hit()
    {
        animator.SetTrigger("hit");
    }
}
