/*
 * Boosters an outfit gives, applied by BoosterManager.ApplyClothesBooster.
 */
public enum ClothesBoosterType
{
    Armor = 0,
    Health,
    Money,
    Bullets,
    MagnetRange,
    NK,
    Speed
}
