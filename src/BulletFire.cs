/*
 * Fire bullet that hits its target for full damage and then sends out a wave of splash damage. The
 * wave finds enemies within ExplosionWaveRadius of the struck collider and skips dead ones and any
 * blocked by a wall as seen from the bullet. Each remaining enemy has addDamageChance percent odds
 * to take addDamage. isInjuryArea blocks new trigger hits from starting another wave until one
 * fixed timestep later or until the bullet is disabled.
 */
using UnityEngine;

public class BulletFire : BulletOld
{
    [Space(10)]
    [Header("Fire bullet otions:")]
    public LayerMask enemyMask;
    public int addDamage = 1;
	[Range(0, 100)] public int addDamageChance = 50;
	public float ExplosionWaveRadius = 4.5f;

	/// <summary>
	/// True while a wave is active; cleared by DeactivateInjuryArea.
	/// </summary>
	bool isInjuryArea;

    #region Unity Events:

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

			if (!isInjuryArea)
			{
                MainDamage(enemy, other);
			    ExplosionwWave(other);
			}
        }
    }

    #endregion
	
	void ExplosionwWave(Collider other)
	{
		// Set before the overlap so contacts arriving during this wave do not start another one.
		isInjuryArea = true;
		Collider[] hits = Physics.OverlapSphere(other.transform.position, ExplosionWaveRadius, enemyMask);

		foreach (Collider c in hits)
        {
			if (c != other)
			{
                Enemy enemy = c.GetComponentInParent<Enemy>();

				if (enemy != null)
				{
                    if (enemy.isDead)
                        continue;
                    
                    Vector3 direction = enemy.transform.position - transform.position;
					float distance = direction.magnitude;

					if (IsWallThere(direction, distance))
                        continue;

					DamageToEnemy(enemy);                    
                    Log("Additive: " + enemy.name);
                }
			}
        }

        // Cleared after one physics step, so hits in the following step may start a new wave.
        Invoke("DeactivateInjuryArea", Time.fixedDeltaTime);
    }

	void DamageToEnemy(Enemy enemy)
	{
        // Roll above the chance skips the hit; with chance 50, about half of the enemies in range
        // take damage.
        if (Random.Range(0f, 100f) > addDamageChance)
            return;
        
        enemy.Hit(addDamage, properties.type);
        MakeHitFX(enemy.transform.position);
    }

	void MainDamage(Enemy enemy, Collider other)
	{
        enemy.Hit(properties.damage, properties.type);
        Log("Main: " + other.transform.parent.name);
    }

	protected override void OnDisable()
	{
		base.OnDisable();
        // Clears the flag at once so a pooled or re-enabled bullet starts able to make a wave.
        DeactivateInjuryArea();
    }

	void DeactivateInjuryArea()
	{
        isInjuryArea = false;
    }

	bool IsWallThere(Vector3 _direction, float _distance)
	{
		if (Physics.Raycast(transform.position, _direction, _distance, wallMask))
        {
            return true;
        }

        return false;
    }
}
