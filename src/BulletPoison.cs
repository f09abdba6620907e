/*
 * Poison bullet: while flying it deals the bullet's base damage to a living enemy it touches and,
 * with addDamageChance percent probability, schedules extra damage delayed by 2 seconds.
 */
using UnityEngine;

public class BulletPoison : BulletOld
{
    [Space(10)]
    [Header("Poison bullet otions:")]
    public int addDamage = 2;
    [Range(0, 100)] public int addDamageChance = 30;

    public override void OnTriggerEnter(Collider other)
    {
        // Contacts after the bullet has stopped do nothing, so a lying bullet deals no damage.
        if (!isShooting) return;

        base.OnTriggerEnter(other);

        if (other.CompareTag("Enemy"))
        {
            Enemy enemy = other.GetComponentInParent<Enemy>();

            if(enemy == null)
            {
                return;
            }

            if (enemy.isDead)
            {
                return;
            }


            MainDamage(enemy, other);
            AdditiveDamage(enemy);
        }
    }

    private void MainDamage(Enemy enemy, Collider other)
    {
        enemy.Hit(properties.damage, properties.type);
        Log("Main: " + other.transform.parent.name);
    }

    private void AdditiveDamage(Enemy enemy)
    {
        // The <= makes a roll equal to the chance count as a hit; chance 30 succeeds on rolls 0 to
        // 30 out of 0 to 100.
        if (Random.Range(0, 100.0f) <= addDamageChance)
        {
            enemy.HitDelay(addDamage, 2f, properties.type);
            Log("Additive: " + enemy.name);
        }
    }
}
