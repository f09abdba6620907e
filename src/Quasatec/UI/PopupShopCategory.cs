/*
 * Tabs of the shop popup, one per PopupShop_CategoryPanel subclass.
 */
namespace Quasatec.UI
{
    public enum PopupShopCategory
    {
        Actions = 0,
        Bank,
        Barrels,
        Gizmos,
        Heroes
    }
}
