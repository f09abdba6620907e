/*
 * Offers two ammo packs for a bullet, the x2 and x5 products from its Ammo, each shown by a
 * PopupPurchaseAmmo_Item. While enabled, it closes when either item reports a finished purchase.
 */
using UnityEngine;

namespace Quasatec.UI {
    public class PopupPurchaseAmmo : UIScreenAdapter {
        [Space(6)]
        public PopupPurchaseAmmo_Item item1;
        public PopupPurchaseAmmo_Item item2;

        public void Show (Bullet bullet) {
            Ammo ammo = bullet.GetAmmo();

            // These counts only label the items; the amount granted comes from each product's
            // ammoCount.
            item1.Setup(ammo.GetProductAmmo_x2(), 2);
            item2.Setup(ammo.GetProductAmmo_x5(), 5);

            base.Show();
        }

        public void OnBackBtnClick () {
            Hide();
        }

        void OnEnable() {
            PopupPurchaseAmmo_Item.OnPurchasedComplete += PopupPurchaseAmmo_Item_OnPurchasedComplete;
        }

        void PopupPurchaseAmmo_Item_OnPurchasedComplete() {
            Hide();
        }

        void OnDisable() {
            PopupPurchaseAmmo_Item.OnPurchasedComplete -= PopupPurchaseAmmo_Item_OnPurchasedComplete;
        }
    }
}
