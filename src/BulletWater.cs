/*
 * Water bullet: while flying it runs the shared hit effects, then applies its base damage and type
 * to the enemy it touches; dead enemies are not skipped here.
 */
using UnityEngine;

public class BulletWater : BulletOld
{
    public override void OnTriggerEnter(Collider other)
    {
        if (!isShooting) return;

        base.OnTriggerEnter(other);

        if (other.CompareTag("Enemy"))
        {
            Enemy enemy = other.GetComponentInParent<Enemy>();

            if (enemy == null) return;

            enemy.Hit(properties.damage, properties.type);
            Log("Damage: " + properties.damage + " to Enemy: " + enemy.name);
        }
    }
}
