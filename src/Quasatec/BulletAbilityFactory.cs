/*
 * Maps a BulletAbilityType to a new ability instance tied to the given bullet. Every call creates
 * a fresh object, so per-ability state, such as a running push, is never shared between bullets.
 */
using System;

namespace Quasatec
{
	public static class BulletAbilityFactory
	{
        public static BulletAbility GetAbilityClass(Bullet _bullet, BulletAbilityType abilityType) {

            switch (abilityType) {
                case BulletAbilityType.RedirectToEnemy:
                    return new BulletAbility_RedirectToEnemy(_bullet);

                case BulletAbilityType.RedirectToPlayer:
                    return new BulletAbility_RedirectToPlayer(_bullet);

                case BulletAbilityType.PushEnemy:
                    return new BulletAbility_PushEnemy(_bullet);

                case BulletAbilityType.Crit_x5:
                    return new BulletAbility_CritX5(_bullet);

                case BulletAbilityType.Fraction_x5_SmallDistance:
                    return new BulletAbility_FractionX5_SmallDistance(_bullet);

                case BulletAbilityType.Fraction_x5_LargeDistance:
                    return new BulletAbility_FractionX5_LargeDistance(_bullet);

                case BulletAbilityType.LightningFromTheSky:
                    return new BulletAbility_LightningFromTheSky(_bullet);

                case BulletAbilityType.ElectroshokLarge:
                    return new BulletAbility_ElectroshokLarge(_bullet);

            }

            // Any type without a case above reaches this throw. The fraction constructors can also
            // throw when the bullet is not a BulletFraction.
            throw new Exception("There is no implementation for ability: " + abilityType);
        }
	} 
}
