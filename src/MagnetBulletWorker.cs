/*
 * Pulls a stopped bullet toward a target at constant speed. Activate arms it, Setup then keeps
 * only the first target offered, and FixedUpdate moves the rigidbody straight at it each step.
 * Disabling the object clears the target and disarms it.
 */
using UnityEngine;

public class MagnetBulletWorker : MonoBehaviour
{
    public float speed = 2f;

    private Transform target;
    private Rigidbody rb;

    private bool react = false;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    private void OnDisable()
    {
        target = null;
        Deactivate();
    }

    public void Setup(Transform _target)
    {
        // Targets offered before Activate are ignored.
        if (!react) return;

        if (target != null) return;

        target = _target;
    }

    private void FixedUpdate()
    {
        if (!react) return;

        if(target == null)
        {
            return;
        }

        Vector3 dir = (target.position - rb.position).normalized;
        Vector3 nextPos = rb.position + dir * speed * Time.fixedDeltaTime;

        rb.MovePosition(nextPos);
    }

    public void Activate()
    {
        react = true;
    }

    public void Deactivate()
    {
        react = false;
    }
}
