/*
 * Splitting-shot ability for BulletFraction bullets. Each play spawns four small bullets from the
 * main bullet's position, in two mirrored pairs around its forward direction. They fly the
 * configured small-bullet distance unchanged and deal the bullet's secondary damage.
 */
using System;
using UnityEngine;

namespace Quasatec
{
    public class BulletAbility_FractionX5_SmallDistance : BulletAbility
    {
        BulletFraction.Properties properties;

        /// <summary>
        /// Throws unless the bullet is a BulletFraction, since its propertiesFraction supplies the
        /// spread angles, the prefab and the range.
        /// </summary>
        public BulletAbility_FractionX5_SmallDistance(Bullet _bullet) : base(_bullet)
        {
            BulletFraction bullerFraction = _bullet as BulletFraction;

            if (bullerFraction != null) {
                properties = bullerFraction.propertiesFraction;
            } else {
                throw new Exception("Fraction x3 is not available on bullet: " + _bullet.type + " bewcouse it not have Fraction Properties");
            }
        }

        protected override BulletAbilityType GetAbilityType()
        {
            return BulletAbilityType.Fraction_x5_SmallDistance;
        }

        protected override float GetCooldown()
        {
            return 0f;
        }

        /// <summary>
        /// Always returns true. The enemy argument is ignored, and the spread follows the way the
        /// bullet faces at the moment of the hit.
        /// </summary>
        public override bool Play(Enemy enemy)
        {
            Vector3 mainDirection = bullet.transform.forward;

            MakeSmallBullet(mainDirection, properties.threeAngle);
            MakeSmallBullet(mainDirection, -properties.threeAngle);
            MakeSmallBullet(mainDirection, properties.fiveAngle);
            MakeSmallBullet(mainDirection, -properties.fiveAngle);

            return true;
        }

        private void MakeSmallBullet(Vector3 mainDirection, float angle)
        {
            // Rotates the forward vector about the vertical axis; a positive and a negative angle
            // of the same size give one mirrored pair.
            Vector3 direction = Quaternion.Euler(0, angle, 0) * mainDirection;

            SmallBullet bulletSmall = UnityEngine.Object.Instantiate<SmallBullet>(properties.smallBulletPref);
            bulletSmall.SetDistance(properties.smallBulletDistance);
            bulletSmall.SetDamage(bullet.GetSecondaryDamage());

            bulletSmall.Shot(direction, bullet.transform.position, bullet.type);
        }

        public override string GetDescription()
        {
            const string key = "ID_BULLET_ABIL_X5_SMALL_DIST";
            if (LocalizationDictionary.isInitialized)
                return LocalizationDictionary.GetWords(key);
            else
                return key;
        }
    }
}
