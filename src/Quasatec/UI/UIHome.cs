/*
 * Home-scene screen controller, exposed as a static singleton. Its helpers find a screen by type
 * and show it, passing a bullet, a shop category or an action product where the popup needs one.
 */
using UnityEngine;
using UnityEngine.UI;
using Quasatec;
using ZenroTia;

namespace Quasatec.UI
{
    public class UIHome : ScreenCtrl {
        public static UIHome instance { get; private set; }
        public static bool isInitialized { get { return instance != null; } }

        public int popupUpdatesIndex;

        protected override void CreateSingleton()
        {
            instance = this;
        }

        public void ShowPopupBulletUpgrade()
        {
            var screen = FindScreenOfType(ScreenType.PopupBulletUpgrade);
            screen.Show();
        }

        public void ShowPopupPurchaseAmmo(Bullet bullet)
        {
            // Each screen found for these types must be of the matching popup class, or the cast
            // gives null.
            var screen = FindScreenOfType(ScreenType.PopupPurchaseAmmo) as PopupPurchaseAmmo;
            screen.Show(bullet);
        }

        public void ShowPopupShop (PopupShopCategory categorySelected)
        {
            var screen = FindScreenOfType(ScreenType.PopupShop) as PopupShop;
            screen.Show(categorySelected);
        }

        protected override void SetupScreens()
        {
            base.SetupScreens();
            // After the base setup, the screen at popupUpdatesIndex is shown, so the index must be
            // within the screens collection.
            screens[popupUpdatesIndex].Show();
        }

        public void ShowPopupPurchaseAction (ShopProductAction productAction)
        {
            var screen = FindScreenOfType(ScreenType.PopupPurchaseAction) as PopupPurchaseAction;
            screen.Show(productAction);
        }
    }
}
