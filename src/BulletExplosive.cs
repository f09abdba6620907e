/*
 * Bullet that explodes on the first living enemy it hits: it deals its damage, stops, spawns the
 * explosion effect and fires three small bullets from its position. Shot records the flight
 * direction, and Divide sends the fragments along it and at ±120 degrees around the y axis, evenly
 * spaced in a circle.
 */
using UnityEngine;

public class BulletExplosive : BulletOld
{
    [Space(6)]
    [Header("Explosive bullet props:")]
    public SmallBullet sBullet1;
    public SmallBullet sBullet2;
    public SmallBullet sBullet3;
    [Space (6)]
    public GameObject explosiveFX;

	Vector3 direction;

	void Start()
	{
        // Fragments stay hidden until Divide fires them.
        sBullet1.gameObject.SetActive(false);
        sBullet2.gameObject.SetActive(false);
        sBullet3.gameObject.SetActive(false);
    }

    #region Public Methods:

    public override void Shot(Vector3 _direction)
    {
        base.Shot(_direction);

		// Stored after base.Shot so Divide can use the original flight direction once the bullet
		// has stopped.
		direction = _direction;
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
            Stop();
            Divide();

            GameObject fx = Instantiate(explosiveFX);
			fx.transform.position = transform.position;

			Log("Damage: " + properties.damage + " to Enemy: " + enemy.name);
		}
	}
	
	#endregion

	#region Internal Logic:

	void Divide()
	{
		Vector3 _direction = direction;

        sBullet1.Shot(_direction, transform.position, properties.type);

		// Rotation about the world y axis only, so the fragments stay in the bullet's horizontal
		// plane.
		_direction = Quaternion.Euler(0, 120f, 0) * direction;
        sBullet2.Shot(_direction, transform.position, properties.type);

		_direction = Quaternion.Euler(0, -120f, 0) * direction;
        sBullet3.Shot(_direction, transform.position, properties.type);
    }

    #endregion
}
