/*
 * Screens that ScreenCtrl finds by type. None is 0 for the screens nobody looks up by type.
 */
public enum ScreenType
{
    None = 0,

    PopupWin,
    PopupDefeatCompletely,

    PopupBulletUpgrade,
    PopupPurchaseAmmo,
    PopupShop,
    PopupPurchaseAction
}
