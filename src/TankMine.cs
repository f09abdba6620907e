/*
 * Mine that is thrown with a random impulse and counts as landed once it slows almost to a stop.
 * After landing it arms when a Player-tagged collider enters its trigger. Arming happens once: it
 * speeds up the animation, plays a sound and schedules an explosion. The explosion damages Player
 * and Enemy targets in range that have no wall between them and the mine, spawns an effect and
 * destroys the mine.
 */
using UnityEngine;

public class TankMine : MonoBehaviour
{
    public int damage = 2;
    public float minPower;
    public float maxPower;
    [Space(6)]
    public bool playOnAwake;
    public float activateDuration;
    public Animator anim;
    public float explosionRadius;
    public LayerMask playerMask;
    public LayerMask wallMask;
    [Space(6)]
    public ParticleSystem explosionFX;
    public AudioClip mineSFX;

    private Rigidbody rb;
    private Transform myTransform;
    private bool isLanded;
    private bool wasAtivated;
    private Control player;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        myTransform = transform;
        // A mine set to play on awake is live at once, with no throw needed.
        if (playOnAwake)
        {
            isLanded = true;
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (!isLanded)
        {
            return;
        }
        if (other.CompareTag("Player"))
        {
            Acivate(other);
        }
    }
    public void Fly(Vector3 direction)
    {
        // Forces a slight upward component before the local direction is turned into world space
        // and normalized, so every throw has some lift.
        direction.y = 0.1f;
        direction = myTransform.TransformDirection(direction).normalized;
        float power = Random.Range(minPower, maxPower);
        rb.AddForce(direction * power, ForceMode.Impulse);
        isLanded = false;
    }
    private void Update()
    {
        if (isLanded)
        {
            return;
        }
        // Zero speed is skipped because the impulse from Fly is applied at the next physics step.
        // Without this check the mine would count as landed before it ever moved.
        if (rb.velocity.magnitude == 0)
        {
            return;
        }
        if (rb.velocity.magnitude < 0.1f)
        {
            isLanded = true;
        }
    }
    public void Acivate(Collider other)
    {
        if(wasAtivated)
        {
            return;
        }
        wasAtivated = true;
        player = other.GetComponentInParent<Control>();
        if(player == null)
        {
            return;
        }
        anim.speed *= 2.4f;
        SFXManager.PlaySFX(mineSFX);
        // Explode is called by name after activateDuration seconds; a mine destroyed before then
        // never explodes.
        Invoke("Explode", activateDuration);
    }

    private void Explode()
    {
        // Damage is dealt before the mine is destroyed. The effect is a separate instance, so it
        // outlives the mine.
        Explosion();
        MakeExolosionFX();
        Destroy(gameObject);
    }
    private void Explosion()
    {
        Collider[] hits = Physics.OverlapSphere(rb.position, explosionRadius, playerMask.value);

        for (int i = 0; i < hits.Length; i++)
        {
            if(hits[i].CompareTag("Player"))
            {
                Control player = hits[i].GetComponentInParent<Control>();
                if(player == null)
                {
                    continue;
                }
                // The target's position is flattened to the mine's height so the wall check and
                // distance are horizontal.
                Vector3 pos = player.transform.position;
                pos.y = rb.position.y;
                Vector3 dir = (pos - rb.position).normalized;
                float distance = Vector3.Distance(rb.position, pos);

                if(IsWallThere(dir, distance))
                {
                    continue;
                }
                player.Hit(damage);
            }
            else if (hits[i].CompareTag("Enemy"))
            {
                Enemy enemy = hits[i].GetComponentInParent<Enemy>();
                if (enemy == null)
                {
                    continue;
                }
                Vector3 pos = enemy.transform.position;
                pos.y = rb.position.y;
                Vector3 dir = (pos - rb.position).normalized;
                float distance = Vector3.Distance(rb.position, pos);

                if (IsWallThere(dir, distance))
                {
                    continue;
                }
                enemy.Hit(damage, BulletType.Base);
            }
        }
    }

    private void MakeExolosionFX()
    {
        Instantiate(explosionFX).transform.position = myTransform.position;
    }
    /// <summary>
    /// True when any collider on wallMask lies on the line from the mine's body toward the target
    /// within the given distance.
    /// </summary>
    private bool IsWallThere(Vector3 direction, float distance)
    {
        if (Physics.Raycast(rb.position, direction, distance, wallMask.value))
        {
            return true;
        }
        return false;
    }
}
