/*
 * Enemy projectile that flies straight at constant speed and destroys itself after covering its
 * distance. On its first trigger contact it destroys itself and, if the collider is tagged Player,
 * damages the parent Control.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    [Space(6)]
    public float speed;
    public float distance;
    public int damage;

    private Rigidbody rb;
    private Transform myTransform;

    private float curDistance;
    private Vector3 dir;

    private bool isUsed;

    public virtual void Awake()
    {
        rb = GetComponent<Rigidbody>();

        Initialize();
    }

    protected virtual void Initialize()
    {
        myTransform = transform;
        curDistance = 0;
    }

    public void Shot(Vector3 direction, Vector3 position)
    {
        // Places and aims the bullet and resets the range counter.
        myTransform.position = position;

        curDistance = 0;
        myTransform.forward = direction.normalized;
    }

    protected virtual void FixedUpdate()
    {
        Move();
        CheckStop();
    }

    private void Move()
    {
        Vector3 nextPos = rb.position + myTransform.forward * speed * Time.fixedDeltaTime;

        // Each step adds speed × fixedDeltaTime; speed 5 with distance 10 at 0.02 s lasts about
        // 100 steps.
        curDistance += Vector3.Distance(rb.position, nextPos);

        rb.MovePosition(nextPos);
    }

    private void CheckStop()
    {
        if(curDistance > distance)
        {
            Destroy(gameObject);
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        // Destroy takes effect only at frame end, so this flag stops repeat contacts meanwhile;
        // any trigger, not just the player, consumes the bullet.
        if (isUsed == true) return;
        isUsed = true;

        Destroy(gameObject);

        if (other.CompareTag("Player"))
        {
            Control ctrl = other.GetComponentInParent<Control>();

            if(ctrl != null)
            {
                ctrl.Hit(damage);
            }
        }
    }
}
