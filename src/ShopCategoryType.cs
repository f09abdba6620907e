/*
 * Categories of the older shop (ScrOb_ShopItem lists).
 */
public enum ShopCategoryType
{
    bullets = 0,
    weapons,
    clothes
}
