/*
 * Turns a hat into a free physics object: it gains a Rigidbody, leaves its parent and gets a push
 * plus a spin.
 */
using UnityEngine;

public class MegaBroHat : MonoBehaviour {
    public float forceFalling = 1f;

    private Rigidbody rb;

    /// <summary>
    /// AddPhysics must run before Fall, which uses rb; unparenting keeps the hat from moving with
    /// the boss.
    /// </summary>
    public void DoFalling()
    {
        AddPhysics();
        Unparent();
        Fall();
    }

    private void AddPhysics()
    {
        rb = gameObject.AddComponent<Rigidbody>();
        rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
        rb.isKinematic = false;
        rb.useGravity = true;
    }

    private void Unparent()
    {
        transform.SetParent(null);
    }

    private void Fall()
    {
        rb.AddForce(-transform.right * forceFalling);
        rb.AddTorque(transform.right * 40f, ForceMode.Impulse);
    }
}
