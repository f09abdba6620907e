/*
 * Fires one bullet straight at the target per Shot, unless a wall lies between the muzzle and the
 * target. It raises OnShoted in both cases, so a waiting caller is always released.
 */
using System;
using UnityEngine;

namespace Quasatec.Enemies
{
    [Serializable]
    public class MegaBroShotBehavior_RageShot : MegaBroShotBehavior
    {
        [Serializable]
        public class Properties : ShotProperties
        {
            [Space(6f)]
            public float durationBetweenShots = 0.40f;
        }

        private Properties properties = null;

        public MegaBroShotBehavior_RageShot(MegaBro _megaBro) : base(_megaBro)
        {

        }

        public override void Shot()
        {
            // The direction is read once, so the wall probe and the bullet use the same one.
            Vector3 direction = this.directionToTarget;

		    // The probe length is the muzzle-to-target distance, so walls behind the target do not
		    // block the shot.
		    if (!Directions.IsWallThere(this.GetMuzzle().position, direction, (megaBro.target.position - this.GetMuzzle().position).magnitude, this.wallMask))
		    {
				EnemyBullet bullet = this.CreateBullet();
                bullet.Shot(direction, this.GetMuzzle().position);
                this.sounds.PlayRocketShot();
			};

            this.NotifyAboutShot();
        }

        public override void SetShotProperties(ShotProperties newShotProperties)
        {
            base.SetShotProperties(newShotProperties);

            // The cast gives null if the passed properties are of another type.
            this.properties = newShotProperties as Properties;
        }
    }
}
