/*
 * Base class for enemies: it holds health, colliders, life bar, poison and sound, and gives
 * subclasses hooks (Attack, Move, Hit, Death, Rebirth) to override. On enable it finds its sound
 * player, and a second later it records the active room's inner bounds; from then on LateUpdate
 * clamps the rigidbody inside them. Targets arrive through SetTarget after a random delay, and
 * delayed hits run as coroutines alongside the poison visuals. Death clears colliders, rewards,
 * the life bar and poison before raising OnDeath. Static helpers sphere-cast the Enemy layer to
 * find the enemies nearest a given one.
 */
using Quasatec.Enemies;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public float speed = 1;
    public int lifes = 2;
    public int bodyDamage = 1;
    
    [Space(6)]
    public Collider hitBoxCollider;
    public Collider solidCollider;
    
    [Space(6)]
    public GameObject rebirthFX;
    public MobLifeBar lifeBar;
    public PoisonController poisonController;

    [Space(6)]
    public Transform muzzleTransform;

    private Room curRoom;

    public static int mask
    {
        get { return 1 << LayerMask.NameToLayer("Enemy"); }
    }

    private Vector3 bottomLeftBorder;
    private Vector3 topRightBorder;

    /// <summary>
    /// Only SetTargetImmediately and Death change this; subclasses set it through
    /// SetTargetImmediately.
    /// </summary>
    public Transform target { get; private set; }

    public Rigidbody rb { get; protected set; }

    public bool isDead
    {
        get { return !isAlive; }
    }

    /// <summary>
    /// Alive means curLifes above zero, so until a subclass or Rebirth sets health, the enemy
    /// counts as dead.
    /// </summary>
    public bool isAlive
    {
        get { return curLifes > 0; }
    }

    public delegate void DeathHandler(Enemy enemy);
    public event DeathHandler OnDeath;

    protected int curLifes { get; set; }

    protected EnemySFX sfx;

    private void OnEnable()
    {
        // rb stays null until InitDelay runs a second later, so no clamping happens before then.
        Invoke("InitDelay", 1f);
        Initialize();
    }

    private void Initialize()
    {
        sfx = GetComponentInChildren<EnemySFX>();

        if (lifeBar != null)
        {
            lifeBar.Initialize(this);
        }
    }

    private void OnDisable()
    {
        // StopCoroutine by name stops only coroutines that were started by name, which is how
        // SetTarget starts this one; CancelInvoke drops a pending InitDelay.
        StopCoroutine("SetTargetDelay");
        CancelInvoke();
    }

    public void PlaySFX(AudioClip clip)
    {
        if (sfx == null)
            return;

        sfx.PlaySFX(clip);
    }

    private void InitDelay()
    {
        curRoom = Room.activeRoom;

        // With no active room the borders stay zero and rb is never fetched here, so LateUpdate
        // does not clamp.
        if (curRoom == null)
            return;

        // The room position is shifted half a unit on x and z, and the template size is shrunk by
        // 2.6 on each axis. For a room at (10,0,10) with size 20, the centre is 9.5 and the half
        // size 8.7, so x and z are kept between 0.8 and 18.2.
        Vector3 roomPosition = curRoom.transform.position - new Vector3(1f, 0f, 1f) * 0.5f;
        Vector3 roomSize = curRoom.TemplateSize;
        roomSize.x -= 2.6f;
        roomSize.z -= 2.6f;

        bottomLeftBorder = roomPosition + new Vector3(-roomSize.x / 2f, 0f, -roomSize.z / 2f);
        topRightBorder = roomPosition + new Vector3(roomSize.x / 2f, 0f, roomSize.z / 2f);

        rb = GetComponent<Rigidbody>();
    }

    private void LateUpdate()
    {
        if (rb == null)
            return;

        // Writes the position directly after the frame's movement, snapping inside the bounds; y
        // is left as is.
        Vector3 curPos = rb.position;
        curPos.x = Mathf.Clamp(curPos.x, bottomLeftBorder.x, topRightBorder.x);
        curPos.z = Mathf.Clamp(curPos.z, bottomLeftBorder.z, topRightBorder.z);
        rb.position = curPos;
    }

    /// <summary>
    /// Empty here; overriding subclasses apply the damage themselves. The one-argument Hit below
    /// applies damage without any animation or sound.
    /// </summary>
    public virtual void Hit(int damage, BulletType type)
    {

    }

    public void Hit(int damage)
    {
        if (!isAlive)
            return;

        curLifes -= damage;

        if (curLifes <= 0)
        {
            Death();
            return;
        }

        ShowLifes();
    }

    protected void ShowLifes()
    {
        if (lifeBar != null)
        {
            lifeBar.Show();
        }
    }

    public struct HitDelayStruct
    {
        public int damage;
        public float delay;
        public BulletType type;
    }

    /// <summary>
    /// Each call starts its own coroutine, so several delayed hits can overlap. The poison visuals
    /// start at once and last as long as the delay.
    /// </summary>
    public virtual void HitDelay(int damage, float delay, BulletType type)
    {
        HitDelayStruct str = new HitDelayStruct();
        str.delay = delay;
        str.damage = damage;
        str.type = type;

        StartCoroutine("HitDelayAsync", str);

        Poison(delay);
    }

    private void Poison(float _duration)
    {
        if (poisonController != null)
        {
            poisonController.StartPoison(_duration);
        }
    }

    public virtual IEnumerator HitDelayAsync(HitDelayStruct str)
    {
        yield return new WaitForSeconds(str.delay);
        // Calls the virtual two-argument Hit, so the subclass's damage, death check and effects
        // apply.
        Hit(str.damage, str.type);
    }

    public virtual void SetTarget(Transform _target)
    {
        StartCoroutine("SetTargetDelay", _target);
    }

    private IEnumerator SetTargetDelay(Transform _target)
    {
        // A random wait between 0 and 0.8 seconds, so enemies triggered together acquire the
        // target at staggered moments.
        float delay = UnityEngine.Random.Range(0f, 0.8f);
        yield return new WaitForSeconds(delay);

        SetTargetImmediately(_target);
    }

    public virtual void SetTargetImmediately(Transform _target)
    {
        target = _target;
    }

    public virtual void StartWork()
    {
        if (target == null)
            return;
    }

    public virtual void Attack()
    {
    }

    public virtual void Move()
    {
    }

    public virtual void StartCollisionObstacles()
    {
    }

    public virtual void HitPlayer(Control control)
    {
        control.Hit(bodyDamage);
    }

    public virtual void Death()
    {
        if (sfx != null)
        {
            sfx.Stop();
        }

        // Stops pending delayed hits, which HitDelay starts by name.
        StopCoroutine("HitDelayAsync");

        // Clearing target stops subclasses that check it before moving, such as AngryBrain's
        // CanMove.
        target = null;

        SetActiveColliders(false);

        // Fetched afresh rather than through the rb property, so this works even before InitDelay
        // has run.
        Rigidbody rb = GetComponent<Rigidbody>();

        if (rb != null)
        {
            rb.velocity = Vector3.zero;
        }

        KillReward rewardSpawner = GetComponent<KillReward>();

        if (rewardSpawner != null)
        {
            rewardSpawner.SpawnRewards();
        }

        if (lifeBar != null)
        {
            lifeBar.Deactivate();
        }

        if(poisonController != null)
        {
            poisonController.Stop();
        }

        // Listeners run last, after rewards have spawned and the bar and poison have been shut
        // down.
        NotifyAboutDeath();
    }

    protected void NotifyAboutDeath()
    {
        if (OnDeath != null)
        {
            OnDeath(this);
        }
    }

    /// <summary>
    /// Restores full health and colliders and hides the bar until the next hit shows it. The target
    /// is not restored; AngryBrain, for example, rescans its radar afterwards.
    /// </summary>
    public virtual void Rebirth()
    {
        curLifes = lifes;
        SetActiveColliders(true);

        if (rebirthFX != null)
        {
            GameObject fx = Instantiate(rebirthFX);
            fx.transform.position = transform.position;
        }

        if (lifeBar != null)
        {
            lifeBar.Deactivate();
        }
    }

    public void SetActiveColliders(bool state)
    {
        // Both colliders must be assigned, or this throws.
        hitBoxCollider.enabled = state;
        solidCollider.enabled = state;
    }

    public int GetFullLifes()
    {
        return lifes;
    }

    public int GetCurrentLifes()
    {
        return curLifes;
    }

    public Collider GetHitBoxCollider()
    {
        return hitBoxCollider;
    }

    public Collider GetSolidCollider()
    {
        return solidCollider;
    }

    /// <summary>
    /// Returns an empty array when nothing but fromEnemy is found; otherwise it returns the nearest
    /// enemy and, if there is one, the second nearest.
    /// </summary>
    public static Enemy[] GetTwoNearestEnemies(Enemy fromEnemy, float maxRadius)
    {
        Transform fromTransform = fromEnemy.transform;

        // Sweeps a sphere of maxRadius upward on the Enemy layer. An enemy with several colliders
        // on that layer yields one hit per collider.
        RaycastHit[] allHits = Physics.SphereCastAll(fromTransform.position, maxRadius, Vector3.up * 0.1f, maxRadius, mask);

        RaycastHit[] allWithoutMain = GetHitsWithoutMainEnemy(fromEnemy, allHits);

        if (allWithoutMain.Length == 0)
        {
            return new Enemy[0];
        }

        return GetNearestEnemiesFromRaycastHitArray(allWithoutMain, fromTransform);
    }

    public static Enemy[] GetNearestEnemies(Enemy fromEnemy, float maxRadius)
    {
        Transform fromTransform = fromEnemy.transform;


        RaycastHit[] allHits = Physics.SphereCastAll(fromTransform.position, maxRadius, Vector3.up * 0.1f, maxRadius, mask);

        RaycastHit[] allWithoutMain = GetHitsWithoutMainEnemy(fromEnemy, allHits);

        List<Enemy> nearestEnemies = new List<Enemy>();

        foreach (RaycastHit hit in allWithoutMain)
        {
            nearestEnemies.Add(hit.transform.GetComponentInParent<Enemy>());
        }

        return nearestEnemies.ToArray();
    }

    /// <summary>
    /// Removes only the first hit belonging to the given enemy. The break is also required, because
    /// removing from a list during foreach would throw on the next step.
    /// </summary>
    private static RaycastHit[] GetHitsWithoutMainEnemy(Enemy enemy, RaycastHit[] allHits)
    {
        List<RaycastHit> allWithoutMain = new List<RaycastHit>(allHits);

        foreach (RaycastHit hit in allWithoutMain)
        {
            Enemy findedEnemy = hit.transform.GetComponentInParent<Enemy>();
            if (findedEnemy == enemy)
            {
                allWithoutMain.Remove(hit);
                break;
            }
        }

        return allWithoutMain.ToArray();
    }

    /// <summary>
    /// Distances are measured between transform positions, not hit points. The nearest entry is
    /// taken, removed, and the search repeated for the second.
    /// </summary>
    private static Enemy[] GetNearestEnemiesFromRaycastHitArray(RaycastHit[] hits, Transform enemyTransform)
    {
        List<EnemyInfo> enemiesInfo = new List<EnemyInfo>();

        EnemyInfo nearestEnemyInfo;

        foreach (RaycastHit hit in hits)
        {
            float distance = Vector3.Distance(hit.transform.position, enemyTransform.position);
            EnemyInfo info = new EnemyInfo(hit, distance);
            enemiesInfo.Add(info);
        }

        nearestEnemyInfo = GetNearestEnemyInfo(enemiesInfo);

        List<Enemy> enemies = new List<Enemy>();
        enemies.Add(nearestEnemyInfo.GetEnemy());

        enemiesInfo.Remove(nearestEnemyInfo);

        if (enemiesInfo.Count > 0)
        {
            EnemyInfo secondNearestEnemyInfo = GetNearestEnemyInfo(enemiesInfo);
            enemies.Add(secondNearestEnemyInfo.GetEnemy());
        }

        return enemies.ToArray();
    }

    private static EnemyInfo GetNearestEnemyInfo(List<EnemyInfo> enemiesInfo)
    {
        // Entries 9999 or more away are never picked, an empty list returns null, and ties keep
        // the earliest entry.
        float minDistance = 9999f;
        EnemyInfo nearestEnemyInfo = null;

        foreach (EnemyInfo info in enemiesInfo)
        {
            if (info.distance < minDistance)
            {
                minDistance = info.distance;
                nearestEnemyInfo = info;
            }
        }

        return nearestEnemyInfo;
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }

}

/// <summary>
/// Pairs a sphere-cast hit with its distance; GetEnemy resolves the owning Enemy by searching up
/// the hierarchy.
/// </summary>
public class EnemyInfo
{
    public RaycastHit hit;
    public float distance;

    public EnemyInfo(RaycastHit _hit, float _distance)
    {
        hit = _hit;
        distance = _distance;
    }

    public Enemy GetEnemy()
    {
        return hit.transform.GetComponentInParent<Enemy>();
    }
}
