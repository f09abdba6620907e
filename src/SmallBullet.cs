/*
 * Single-use projectile: Shot detaches it from its parent, places, aims and enables it.
 * FixedUpdate then moves it kinematically and reflects it off walls found by a ray one step ahead.
 * It is destroyed once its distance is used up. On trigger contact it either damages a living
 * enemy and keeps flying, or, with explode set, damages every enemy in explosionRadius not behind
 * a wall and is destroyed. Damage and range can be changed through the setters.
 */
using UnityEngine;

public class SmallBullet : MonoBehaviour
{
    public LayerMask wallMask;

    [Space(6)]
    public float speed;
    public float distance;
    public int damage;

    [Space(6)]
    public GameObject ricochetFX;
    public GameObject hitFX;

    [Space(6)]
    public bool useFX;

    public GameObject explosionFX;

    [Space(6)]
    public bool explode;
    public float explosionRadius;
    public LayerMask enemyMask;

    //sfx
    [Space(6)]
    public AudioClip ricochetSFX;

    private Rigidbody rb;
    private Transform myTransform;

    private float curDistance;
    private Vector3 dir;

    private Ray ray;
    private RaycastHit hit;

    private Transform originParent;

    [HideInInspector] public bool isShooting = false;

    /// <summary>
    /// Damage type set in Shot and passed to every Hit this bullet makes.
    /// </summary>
    private BulletType type;
    private BulletSkinRotator skinRotator;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();

        Initialize();
    }

    private void Initialize()
    {
        myTransform = transform;
        curDistance = 0;

        originParent = myTransform.parent;

        skinRotator = GetComponentInChildren<BulletSkinRotator>();
        // The skin gets this transform here so DoFlyRotationMagic has a parent heading to read in
        // flight.
        skinRotator.Initialize(myTransform);
    }

    public void Shot(Vector3 direction, Vector3 position, BulletType _type)
    {
        // Detached so parent movement no longer carries it; the world position is set after
        // detaching.
        myTransform.SetParent(null);
        myTransform.position = position;

        gameObject.SetActive(true);

        curDistance = 0;
        myTransform.forward = direction.normalized;

        type = _type;

        isShooting = true;

        rb.isKinematic = true;
    }

    private void FixedUpdate()
    {
        if (!isShooting) return;

        Move();
        CheckStop();

        ShotRay();

        skinRotator.DoFlyRotationMagic();
    }

    private void Move()
    {
        // Range is used up by step length: speed 15 and distance 6 at 0.02 s ends after about 20
        // steps.
        Vector3 nextPos = rb.position + myTransform.forward * speed * Time.fixedDeltaTime;

        //базовые реальные расчеты в ворлде
        curDistance += Vector3.Distance(rb.position, nextPos);

        rb.MovePosition(nextPos);
    }

    private void CheckStop()
    {
        if(curDistance > distance)
        {
            Stop();
        }
    }

    public void Stop()
    {
        isShooting = false;
        // Destroyed rather than pooled, so each Shot needs a fresh instance.
        Destroy(gameObject);
    }

    private void ShotRay()
    {
        ray = new Ray(myTransform.position, myTransform.forward);

        // A thin ray rather than a sphere, using the same 90° minus atan2 conversion to yaw.
        if (Physics.Raycast(ray, out hit, Time.fixedDeltaTime * speed + .1f, wallMask.value))
        {
            //ricochet
            Vector3 newForward = Vector3.Reflect(ray.direction, hit.normal);
            float angleDest = 90f - Mathf.Atan2(newForward.z, newForward.x) * 180 / Mathf.PI;

            myTransform.eulerAngles = new Vector3(0, angleDest, 0);

            MakeRicochetFX(hit.point);
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (!isShooting) return;

        if (!explode)
        {
            // Without explode the bullet keeps flying, damaging each living enemy it touches.
            if (other.CompareTag("Enemy"))
            {
                Enemy enemy = other.GetComponentInParent<Enemy>();

                if (enemy == null)
                {
                    return;
                }

                if (enemy.isDead)
                {
                    return;
                }

                enemy.Hit(damage, type);
                MakeHitFX(other.transform.position);
            }
        }
        else
        {
            // With explode set, any trigger contact, not only an enemy, sets off the explosion.
            Explode();
            Stop();
        }
    }

    private void Explode()
    {
        Collider[] enemyHandlers = Physics.OverlapSphere(transform.position, explosionRadius, enemyMask.value);

        Enemy curEnemy;
        foreach (Collider col in enemyHandlers)
        {
            // Each collider maps to its parent Enemy, so an enemy with several colliders in the
            // sphere is hit once per collider.
            curEnemy = col.GetComponentInParent<Enemy>();

            if (curEnemy != null)
            {
                Vector3 enemyPosition = curEnemy.transform.position;
                // Flattened to the bullet's height so the wall check ray runs horizontally.
                enemyPosition.y = transform.position.y;
                Vector3 dir = (enemyPosition - transform.position).normalized;
                float dist = Vector3.Distance(transform.position, enemyPosition);

                if (!IsWallThere(dir, dist))
                {
                    curEnemy.Hit(damage, type);
                }
            }
        }

        GameObject expFX = Instantiate(explosionFX);
        expFX.transform.position = transform.position;
    }

    private void MakeRicochetFX(Vector3 posFX)
    {
        if (ricochetFX == null) return;

        GameObject newFX = Instantiate(ricochetFX);
        newFX.transform.position = posFX;

        SFXManager.PlaySFX(ricochetSFX);
    }

    private void MakeHitFX(Vector3 posFX)
    {
        if(hitFX == null) return;

        GameObject newFX = Instantiate(hitFX);
        newFX.transform.position = posFX;
    }

    private bool IsWallThere(Vector3 _direction, float _distance)
    {
        // Casts from the bullet toward the enemy for exactly the enemy distance, so only walls
        // between them block damage.
        if(Physics.Raycast(transform.position, _direction, _distance, wallMask.value))
        {
            return true;
        }

        return false;
    }

    public void SetDistance(float newDistance)
    {
        // CheckStop compares against this every step, so changing it mid-flight changes the
        // remaining range.
        distance = newDistance;
    }

    public void SetDamage(int newDamage)
    {
        damage = newDamage;
    }
}
