/*
 * Standard single-target bullet: while in flight it runs the base trigger handling, then hits a
 * living Enemy found on the collider's parents with its damage and type.
 */
using UnityEngine;

public class BulletBase : BulletOld
{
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

			enemy.Hit(properties.damage, properties.type);
			Log("Damage: " + properties.damage + " to Enemy: " + enemy.name);
		}
	}

	#endregion
}
