/*
 * Sets the pelvis local yaw to 0 for left or 180 for right, and toggles the animator's walk bool;
 * Control calls these from its movement input.
 */
using UnityEngine;

public class PelvisRotationAnim : MonoBehaviour
{
    public Animator anim;
    public Transform body;

    private Transform pelvis;
    private Vector3 left, right;

    private void Awake()
    {
        pelvis = transform;

        right = new Vector3(0, 180, 0);
        left = Vector3.zero;
    }

    /// <summary>
    /// Replaces all local euler angles, not just the yaw.
    /// </summary>
    public void SetRotation(bool _left)
    {
        if (_left)
            pelvis.localEulerAngles = left;
        else
            pelvis.localEulerAngles = right;
    }

    public void Walk()
    {
        anim.SetBool("walk", true);
    }

    public void Stop()
    {
        anim.SetBool("walk", false);
    }
}
