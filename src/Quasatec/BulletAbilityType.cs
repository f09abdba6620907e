/*
 * Abilities a bullet can have, in the order of BulletAbilityFactory's cases.
 */
namespace Quasatec
{
    public enum BulletAbilityType
    {
        RedirectToEnemy = 0,
        RedirectToPlayer,
        PushEnemy,
        Crit_x5,
        Fraction_x5_SmallDistance,
        Fraction_x5_LargeDistance,
        LightningFromTheSky,
        ElectroshokLarge
    }
}
