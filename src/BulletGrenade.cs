/*
 * Grenade that explodes on contact with a living enemy, or by itself after lifeTime seconds. The
 * explosion stops the bullet and deals its damage to every enemy within explosionRadius that has
 * no wall between it and the grenade, then spawns the effect and plays the sound. The timer starts
 * on enable and stops on disable and when the grenade explodes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BulletGrenade : BulletOld
{
	[Space(6)]
    [Header("Water bullet properties: ")]
    public LayerMask enemyMask;
	public ParticleSystem explosionFX;
	public AudioClip explosionSFX;
	public float lifeTime = 3;
	public float explosionRadius = 5;

    #region Unity Events:

	protected override void OnEnable()
	{
		base.OnEnable();
		StartCoroutine("LifeAsync");
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		// Stops the pending timer so a disabled grenade does not explode later.
		StopCoroutine("LifeAsync");
	}

	public override void OnTriggerEnter(Collider other)
    {
        if (!isShooting)
            return;

        base.OnTriggerEnter(other);

        if (other.CompareTag("Enemy"))
        {
            Enemy enemy = other.GetComponentInParent<Enemy>();

            if (enemy == null)
                return;
            if (enemy.isDead)
                return;

			Explode();
        }
    }

	#endregion
	
	void Explode()
	{
		Stop();
		// Cancels the timer when contact sets off the explosion, so the grenade does not explode a
		// second time when lifeTime runs out.
		StopCoroutine("LifeAsync");

        Collider[] cols = Physics.OverlapSphere(transform.position, explosionRadius, enemyMask);

		Enemy enemy;
		Vector3 enemyPos;
        Vector3 direction;
        float distance;

        foreach (Collider c in cols)
        {
			// Each collider is checked separately, so an enemy with several colliders in range can
			// take damage more than once.
			enemy = c.GetComponentInParent<Enemy>();

            if (enemy == null)
                continue;

            enemyPos = enemy.transform.position;
            // Enemy is flattened to the grenade's height so the wall check is a level ray.
            enemyPos.y = transform.position.y;
            direction = (enemyPos - transform.position).normalized;
            distance = Vector3.Distance(transform.position, enemyPos);

            if (IsWallThere(direction, distance))
                continue;

            enemy.Hit(properties.damage, properties.type);
            SaveMeSystemWork();
        }

        ParticleSystem fx = Instantiate(explosionFX);
		fx.transform.position = transform.position;
        SFXManager.PlaySFX(explosionSFX);
    }

	IEnumerator LifeAsync()
	{
        // Runs only when no enemy contact has cancelled it first.
        yield return new WaitForSeconds(lifeTime);
		Explode();
    }

    #region Additive Methods:

    bool IsWallThere(Vector3 _direction, float _distance)
    {
        if (Physics.Raycast(transform.position, _direction, _distance, wallMask))
        {
            return true;
        }

        return false;
    }

    #endregion
}
