/*
 * Categories of the shop's product lists (ShopBase.GetProductsOfCategory).
 */
namespace ZenroTia
{
    public enum ProductCategory
    {
        Action = 0,
        Ammo,
        Clothes,
        Currency,
        Weapon
    }
}
