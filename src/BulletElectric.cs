/*
 * Electric bullet that damages the enemy it strikes and then tries to arc to up to three nearby
 * enemies. Enemies within electricWaveRadius of the struck collider that have no wall between them
 * and the bullet are collected. Each of three attempts takes the enemy nearest the struck enemy's
 * parent transform, removes it from the list and rolls its own chance, 60, 30 and 10 by default,
 * to deal addDamage.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletElectric : BulletOld
{
    [Space(10)]
    [Header("Electric bullet otions:")]
    public LayerMask enemyMask;
	public int addDamage = 1;
	[Range(0, 100)] public int addDamageChance1 = 60;
	[Range(0, 100)] public int addDamageChance2 = 30;
	[Range(0, 100)] public int addDamageChance3 = 10;
	public float electricWaveRadius = 8;

	/// <summary>
	/// Candidate targets for the current wave; rebuilt by FindEnemiesOnRadius and emptied as the
	/// shock attempts remove entries.
	/// </summary>
	private List<Enemy> enemies = new List<Enemy>();
	/// <summary>
	/// Counts successful shocks in the current wave; reset at the start of each wave.
	/// </summary>
	private int shockCounter;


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

			MainDamage(enemy, other);
			// Runs after the main hit, so the struck enemy takes its full damage even when no arc
			// lands.
			ExplosionwWave(other);
        }
    }

	#endregion

	void MainDamage(Enemy enemy, Collider other)
	{
        enemy.Hit(properties.damage, properties.type);
        Log("Main: " + other.transform.parent.name);
    }

    void ExplosionwWave(Collider other)
	{
		FindEnemiesOnRadius(other);

        Transform main = other.transform.parent;
        ElectrickShockEnemy(ref enemies, main, addDamageChance1);
        ElectrickShockEnemy(ref enemies, main, addDamageChance2);
        ElectrickShockEnemy(ref enemies, main, addDamageChance3);
    }

	void FindEnemiesOnRadius(Collider other)
	{
        shockCounter = 0;
        enemies.Clear();

        Collider[] cols = Physics.OverlapSphere(other.transform.position, electricWaveRadius, enemyMask);

        foreach (Collider c in cols)
        {
			// The struck collider is excluded, but other colliders on the same enemy are not, so
			// that enemy can still enter the list.
			if (c != other)
			{
				// Line of sight is measured from the bullet's position, not from the struck enemy.
				Vector3 direction = c.transform.position - transform.position;
                float distance = direction.magnitude;

                if (!IsWallThere(direction, distance))
                {
                    Enemy e = c.GetComponentInParent<Enemy>();

                    if (e != null)
                        enemies.Add(e);
                }
			}	
        }
    }

	bool ElectrickShockEnemy(ref List<Enemy> enemies, Transform main, int chance)
	{
		Enemy enemy = FindNearestEnemy(ref enemies, main);

		if (enemy == null)
			return false;

		// Removed whether or not the roll succeeds, so each attempt reaches a different enemy and
		// a failed roll still uses up the nearest one.
		enemies.Remove(enemy);

        // Inclusive compare on 0 to 100: chance 30 succeeds about 30% of the time, chance 0 only
        // on an exact 0 roll.
        if (Random.Range(0f, 100f) <= chance)
		{
            shockCounter++;

			enemy.Hit(addDamage, properties.type);
            MakeHitFX(enemy.transform.position);

            return true;
		}

		return false;
    }

	Enemy FindNearestEnemy(ref List<Enemy> enemies, Transform main)
	{
		// Starting value for the search; enemies farther than 99999 units are never picked, and an
		// empty list returns null.
		float nearestDistance = 99999;
		float distance = 0;

		Enemy nearestEnemy = null;

		for (int i=0; i<enemies.Count; i++)
		{
		    distance = Vector3.Distance(main.position, enemies[i].transform.position);

            if (distance < nearestDistance)
			{
                nearestDistance = distance;
                nearestEnemy = enemies[i];
            }
		}

		return nearestEnemy;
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
