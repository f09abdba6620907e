/*
 * A stationary enemy that wakes on its first target and then fires in bursts of three.
 * TurretLifeAsync waits for a target, rests, and calls StartShot three times with pauses between
 * them. StartShot only plays the shot animation; the bullet leaves in ShotImmediately, when the
 * animator's event handler raises OnTurretShooted. Update and LateUpdate keep the laser and both
 * muzzles matched to whether the turret can see its target. Death stops all coroutines, and
 * Rebirth starts the loop again.
 */
using System.Collections;
using UnityEngine;

namespace Quasatec.Enemies
{
public class Turret : Enemy {
	[Space(6f)]
	[Header("Turret properties:")]
	public TurretProperties properties;
    public TurretShotBehavior shotBehavior;
    public ShotBehavior.ShotProperties shotProperties;

    [SerializeField]
    private TurretSFX turretSFX;

    [Space(6f)]
    [SerializeField]
    private Transform separateMuzzleTransform;

    [SerializeField]
    private Transform bodyMuzzleTransform;

    [SerializeField]
    private GameObject laser;

    private TurretAnimator animator;

    private TurretMuzzle separateMuzzle;
    private TurretMuzzle bodyMuzzle;

    private void Awake()
    {
        this.Init();
    }

    private void Init()
    {
        // Health is set here in Awake, before Start subscribes to the shot event.
        this.lifes = this.GetLifes();
        this.curLifes = this.lifes;

        this.animator = this.GetComponentInChildren<TurretAnimator>();
        // Both muzzles share the turret's animator.
        this.separateMuzzle = new TurretSeparateMuzzle(this.separateMuzzleTransform, this.animator);
        this.bodyMuzzle = new TurretBodyMuzzle(this.bodyMuzzleTransform, this.animator);

        this.shotBehavior = new TurretShotBehavior(this);
        this.shotBehavior.SetShotProperties(this.shotProperties);
    }

    private int GetLifes()
    {
        // Health is 150 plus 15 per level above the first. For level 3, level becomes 2 and the
        // result is 150 + 30 = 180. Without an initialized LevelConfigMan, or at level 1 or below,
        // health stays 150.
        int lifesBase = 100;
        int level = 0;
        if (LevelConfigMan.isInitialized)
        {
            level = Mathf.Max(LevelConfigMan.instance.getLevel() - 1, 0);
        }

        return Mathf.RoundToInt(lifesBase * 1.5f + lifesBase * 0.15f * level);
    }

    private void Start()
    {
        this.SignOnShotEvent();
        this.StartCoroutine("TurretLifeAsync");
    }

    private IEnumerator TurretLifeAsync()
    {
        while (true)
        {
            // Each burst waits for a target again, so the turret stays idle until
            // SetTargetImmediately gives it one.
            while (this.target == null)
            {
                yield return null;
            }

            // First Shot
            yield return new WaitForSeconds(this.properties.restDutation);
            this.StartShot();

            // Second Shot
            yield return new WaitForSeconds(this.properties.timeBetweenShots);
            this.StartShot();

            // Third Shot
            yield return new WaitForSeconds(this.properties.timeBetweenShots);
            this.StartShot();
        }
    }

    private void StartShot()
    {
        // A shot that fails its checks is skipped, but the burst timing goes on, so a burst can
        // have fewer than three shots.
        if (this.CanShot())
        {
            this.animator.PlayShot();
            // The body muzzle is switched off while the animation runs and switched back on in
            // ShotImmediately.
            this.bodyMuzzle.Deactivate();
        }
    }

    private bool CanShot()
    {
        bool availableShot = this.isAlive && this.shotBehavior.SeePlayer(Wall.maskValue);
       
        // No shot starts while SaveMeSystem is active, even with the target in sight.
        return availableShot && !SaveMeSystem.isActive;
    }

    private void SignOnShotEvent()
    {
        // Subscribed in Start and removed in OnDestroy, so the handler lives as long as the turret
        // object.
        this.animator.GetEventHandler().OnTurretShooted += this.ShotImmediately;
    }

    private void ShotImmediately()
    {
        this.turretSFX.PlayShotSFX();
		this.shotBehavior.Shot();
        this.bodyMuzzle.Activate();
	}

    private void UnsignOnShotEvent()
    {
        this.animator.GetEventHandler().OnTurretShooted -= this.ShotImmediately;
    }

    public override void SetTargetImmediately(Transform _target)
    {
        // Only the first target is taken; later calls are ignored while one is set, and a dead
        // turret ignores them all.
        if (isAlive && this.target == null)
        {
            base.SetTargetImmediately(_target);
            this.separateMuzzle.SetTarget(_target);
            this.bodyMuzzle.SetTarget(_target);

            this.animator.PlayIdle();
            this.turretSFX.PlayWakeUpSFX();
        }
    }

    private void OnDestroy()
    {
        this.UnsignOnShotEvent();
    }

    private void Update()
    {
        // The muzzles update only while the target is visible. LateUpdate then sets the laser to
        // the same visibility each frame, which also turns it off when sight is lost.
        if (this.isAlive && this.shotBehavior.SeePlayer(Wall.maskValue))
        {
            this.SetActiveLaser(true);
            this.separateMuzzle.UpdateState();
            this.bodyMuzzle.UpdateState();
        }
    }

    private void LateUpdate()
    {
        this.SetActiveLaser(this.isAlive && this.shotBehavior.SeePlayer(Wall.maskValue));
    }

    private void SetActiveLaser(bool state)
    {
        this.laser.SetActive(state);
    }

    /// <summary>
    /// The bullet type is ignored; all damage goes through the single-argument Hit.
    /// </summary>
    public override void Hit(int damage, BulletType type)
    {
        this.Hit(damage);
    }

    public override void Death()
    {
        base.Death();

        this.animator.PlayDeath();

        // Stops TurretLifeAsync, so no further shots start after death.
        base.StopAllCoroutines();

        turretSFX.PlayDeathSFX();
    }

    public override void Rebirth()
    {
        base.Rebirth();

        this.animator.Rebirth();
        this.bodyMuzzle.Activate();
        this.separateMuzzle.Activate();

        this.GetComponentInChildren<PlayerRadar>().Scan();

        // Restarts the burst loop that Death stopped.
        this.StartCoroutine("TurretLifeAsync");
    }
}
}
