/*
 * Sizes a sphere trigger as a base radius times two booster multipliers, capped at maxRadius, and
 * recomputes it whenever either booster source reports a magnet range change. On every physics
 * step, each bullet worker or kill reward inside the trigger is given this object's parent to set
 * up with.
 */
using UnityEngine;

using Quasatec;

public class MagnetBulletZone : MonoBehaviour
{
    public static MagnetBulletZone instance;

    public float radius = 3f;
    public float maxRadius = 5f;

    [Space (8)]
    public bool isDebug;

    private SphereCollider myCollider;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(this);
            return;
        }
        instance = this;

        myCollider = GetComponent<SphereCollider>();

        // Subscribed here and removed in OnDestroy; duplicates are destroyed before they
        // subscribe.
        Boosters.OnMagnetRangeChanged += UpdateRadius;
        BoosterManager.OnMagnetRangeChanged += UpdateRadius;
    }

    private void Start()
    {
        UpdateRadius();
    }
    private void OnDestroy()
    {
        Boosters.OnMagnetRangeChanged -= UpdateRadius;
        BoosterManager.OnMagnetRangeChanged -= UpdateRadius;
    }

    public void UpdateRadius(float newRadiusMultiple = 1f)
    {
        // For example, radius 3 with boosts of 1.5 and 1.2 gives 5.4, which is capped to 5 when
        // maxRadius is 5.
        float newRadiusClamp = radius * Boosters.magnetRangeBoost * BoosterManager.magnetRangeMultiple;
        newRadiusClamp = Mathf.Min(newRadiusClamp, maxRadius);

        myCollider.radius = newRadiusClamp;

        Logger.Log(isDebug, "Radius total: " + newRadiusClamp + ", booster: " + Boosters.magnetRangeBoost);
    }

    private void OnTriggerStay(Collider other)
    {
        // A bullet worker must be on the collider's own object, while a reward may sit on a
        // parent; a worker takes precedence.
        MagnetBulletWorker worker = other.GetComponent<MagnetBulletWorker>();
        if (worker!= null)
        {
            worker.Setup(transform.parent);
            return;
        }
        
        KillRewardPickUp reward = other.GetComponentInParent<KillRewardPickUp>();
        if (reward != null)
            reward.Setup(transform.parent);
    }
}
