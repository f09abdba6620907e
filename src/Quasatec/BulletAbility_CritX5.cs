/*
 * Critical-hit ability: on each hit it rolls a chance, and when the roll succeeds it strikes the
 * enemy with boosted damage.
 */
using UnityEngine;

namespace Quasatec
{
    public class BulletAbility_CritX5 : BulletAbility
    {
        ZenroTia.Chance chance;

        public BulletAbility_CritX5(Bullet _bullet) : base(_bullet)
        {
            // The chance object is built from 25 and kept for the whole life of the ability.
            float defaultChance = 25f;
            chance = new ZenroTia.Chance(defaultChance);
        }

        protected override BulletAbilityType GetAbilityType()
        {
            return BulletAbilityType.Crit_x5;
        }

        protected override float GetCooldown()
        {
            return 0f;
        }

        public override bool Play(Enemy enemy)
        {
            bool eventTriggered = chance.IsEventTriggered();

            if (eventTriggered) {
                // Deals four times the bullet's damage (10 becomes 40) with the bullet's own type.
                // Play returns false when the roll fails, so the caller can tell whether the
                // effect fired.
                int x4 = bullet.GetDamage() * 4;
                enemy.Hit(x4, bullet.type);

                return true;
            } else {
                return false;
            }
        }

        public override string GetDescription()
        {
            const string key = "ID_BULLET_ABIL_CRIT_X5";
            if (LocalizationDictionary.isInitialized)
                return LocalizationDictionary.GetWords(key);
            else
                return key;
        }
    }
}
