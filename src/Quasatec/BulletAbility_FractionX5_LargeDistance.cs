/*
 * Splitting-shot ability for BulletFraction bullets. When it plays, it spawns four small bullets
 * at the main bullet's position, spread in two mirrored pairs around its current forward
 * direction. Each small bullet flies twice the configured small-bullet distance and deals
 * secondary damage, and the hit enemy itself is not used.
 */
using System;
using UnityEngine;

namespace Quasatec
{
    public class BulletAbility_FractionX5_LargeDistance : BulletAbility
    {
        BulletFraction.Properties properties;

        /// <summary>
        /// Only a BulletFraction carries the angles, prefab and range this needs, so any other
        /// bullet makes construction throw, and that exception also passes out of
        /// BulletAbilityFactory.
        /// </summary>
        public BulletAbility_FractionX5_LargeDistance(Bullet _bullet) : base(_bullet) {
            BulletFraction bullerFraction = _bullet as BulletFraction;

            if (bullerFraction != null) {
                properties = bullerFraction.propertiesFraction;
            } else {
                throw new Exception("Fraction x3 is not available on bullet: " + _bullet.type + " bewcouse it not have Fraction Properties");
            }
        }

        protected override BulletAbilityType GetAbilityType()
        {
            return BulletAbilityType.Fraction_x5_LargeDistance;
        }

        protected override float GetCooldown()
        {
            return 0f;
        }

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
            // Rotates the direction about the vertical axis: with a threeAngle of 15, one pair
            // goes out at +15 and -15 degrees, and fiveAngle gives the wider pair.
            Vector3 direction = Quaternion.Euler(0, angle, 0) * mainDirection;

            SmallBullet bulletSmall = UnityEngine.Object.Instantiate<SmallBullet>(properties.smallBulletPref);
            // Doubles the range, so a configured 5 becomes 10; this is the only difference from
            // the small-distance variant.
            bulletSmall.SetDistance(properties.smallBulletDistance * 2f);
            bulletSmall.SetDamage(bullet.GetSecondaryDamage());

            bulletSmall.Shot(direction, bullet.transform.position, bullet.type);
        }

        public override string GetDescription()
        {
            const string key = "ID_BULLET_ABIL_X5_LARGE_DIST";
            if (LocalizationDictionary.isInitialized)
                return LocalizationDictionary.GetWords(key);
            else
                return key;
        }
    }
}
