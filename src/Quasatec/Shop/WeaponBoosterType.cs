/*
 * What a weapon product's booster multiplies.
 */
namespace Quasatec.Shop
{
    public enum WeaponBoosterType
    {
        LifeBoost = 0,
        MagnetRangeBoost,
        SpeedBoost
    }
}
