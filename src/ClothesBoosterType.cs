/*
 * Boosters an outfit gives (ShopProduct_Clothes.boostType), applied by BoosterManager.ApplyClothesBooster.
 * None is 0: an outfit without a booster, as the default one.
 */
public enum ClothesBoosterType
{
    None = 0,

    Armor,
    Health,
    Money,
    Bullets,
    MagnetRange,
    NK,
    Speed
}
