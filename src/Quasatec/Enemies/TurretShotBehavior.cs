/*
 * Aims a turret's bullets straight from the muzzle to the target and decides whether the target is
 * in sight.
 */
using System;
using UnityEngine;

namespace Quasatec.Enemies
{
[Serializable]
public class TurretShotBehavior : ShotBehavior {
	[Space(6f)]
	[SerializeField]
	private float maxShotDistance = 15f;

	public TurretShotBehavior(Enemy _baseEnemy) : base(_baseEnemy)
    {

    }

	public override void Shot() {
        if (this.baseEnemy.target != null)
        {
            EnemyBullet bullet = this.CreateBullet();
            Vector3 direction = (this.baseEnemy.target.position - this.GetMuzzle().position).normalized;
            bullet.Shot(direction, this.GetMuzzle().position);
        }
    }

    public bool SeePlayer(LayerMask wallMask)
    {
        // With no target the answer is false, which also keeps Turret from shooting or showing its
        // laser.
        if (this.baseEnemy.target == null) return false;

        Vector3 targetDirection = this.baseEnemy.target.position - this.GetMuzzle().position;
        // With the default maxShotDistance of 15, a target 16 units away counts as unseen even
        // with no wall in between.
        if (targetDirection.magnitude > this.maxShotDistance)
        {
            return false;
        }

        return !Directions.IsWallThere(this.GetMuzzle().position, targetDirection, targetDirection.magnitude, wallMask);
    }
}
}
