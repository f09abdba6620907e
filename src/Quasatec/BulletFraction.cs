/*
 * Fraction bullet that acts at the moment of firing rather than on hit. Rank 0 spawns two small
 * bullets angled to either side of the forward direction, while ranks 1 and 2 play the matching
 * ability with a null enemy.
 */
using UnityEngine;

namespace Quasatec {
    public class BulletFraction : Bullet {

        [Space(6)]
        public Properties propertiesFraction;

        public override void Shot(Vector3 direction) {
            base.Shot(direction);

            Enemy enemy = null;

            // A negative rank falls to the default case and adds nothing beyond the base shot.
            switch (GetRank()) {
                case 0:
                    MakeThreeFractions();
                    break;
                case 1:
                    ability1.Play(enemy);
                    break;
                case 2:
                    ability2.Play(enemy);
                    break;
                default:
                    break;
            }
        }

        private void MakeThreeFractions() {
            // Uses the transform's forward vector, not the direction argument of Shot. Only two
            // small bullets are created, at plus and minus threeAngle, so with the main bullet
            // there are three shots.
            Vector3 main = transform.forward;
            MakeSmallBullet(main, propertiesFraction.threeAngle);
            MakeSmallBullet(main, -propertiesFraction.threeAngle);
        }

        private void MakeSmallBullet(Vector3 mainDirection, float angle) {
            // Rotates about the world Y axis; for example, forward (0,0,1) rotated by 20 degrees
            // becomes about (0.34,0,0.94).
            Vector3 direction = Quaternion.Euler(0, angle, 0) * mainDirection;

            SmallBullet cShot = Instantiate(propertiesFraction.smallBulletPref);
            cShot.SetDistance(propertiesFraction.smallBulletDistance);
            // Small bullets receive the secondary damage computed from this bullet's ammo.
            cShot.SetDamage(damage.GetSecondaryDamage(GetAmmo()));
            cShot.Shot(direction, transform.position, type);
        }

        [System.Serializable]
        public class Properties {
            public SmallBullet smallBulletPref;
            [Space(6)]
            public float smallBulletDistance;

            public float threeAngle = 20.0f;
            public float fiveAngle = 40.0f;
        }
        
    }

}
