/*
 * Shotgun-style bullet: firing it also sends two small bullets at ±angle around the y axis, 60
 * degrees apart with the default 30. On a trigger hit it deals its damage to the enemy as a plain
 * bullet does.
 */
using UnityEngine;

public class BulletFraction : BulletOld
{
    [Space(6)]
    [Header("Fraction bullet props:")]
    public SmallBullet sBullet1;
    public SmallBullet sBullet2;
    public float angle = 30;

    #region Public Methods:

    public override void Shot(Vector3 direction)
    {
        base.Shot(direction);

        // Rotated from the caller's direction and started from this bullet's current position.
        Vector3 _direction = Quaternion.Euler(0, angle, 0) * direction;
        sBullet1.Shot(_direction, transform.position, properties.type);

        _direction = Quaternion.Euler(0, -angle, 0) * direction;
        sBullet2.Shot(_direction, transform.position, properties.type);
    }

	#endregion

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
