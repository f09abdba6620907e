/*
 * One ammo pack offer. Setup shows the product's icon, an "x" count label and its price, and a
 * click starts the purchase and waits for the product's result. On success it adds the product's
 * ammoCount of that bullet type to BulletManager's session and saves the session. In either case
 * it raises the static OnPurchasedComplete, which closes the purchase popup and refreshes the
 * upgrade panel and the list marks.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Quasatec.UI {
    public class PopupPurchaseAmmo_Item : MonoBehaviour {
        public Image iconImg;
        public Text titleField;
        public Text priceField;

        ShopProductAmmo currentProductAmmo;

        public static event PurchasedResultsHandler OnPurchasedComplete;

        public void Setup (ShopProductAmmo productAmmo, int count) {
            currentProductAmmo = productAmmo;

            iconImg.sprite = productAmmo.icon;
            titleField.text = "x" + count;
            priceField.text = productAmmo.GetPrice();
        }

        public void OnClick () {
            currentProductAmmo.OnPurchaseResult += OnPurchaseResult;
            currentProductAmmo.Purchase();
        }

        void OnPurchaseResult (ZenroTia.ShopProduct product, bool success) {
            // Unsubscribes from the product that reported, so a later purchase of it does not call
            // this again.
            product.OnPurchaseResult -= OnPurchaseResult;

            if (success) {
                BulletManager.instance.AddAmmoSession(currentProductAmmo.bulletType, currentProductAmmo.ammoCount, false);
                BulletManager.instance.SaveSession();
            }

            Debug.Log("PURCHASED (" + product.titleCode + "), result: " + success.ToString());

            if (OnPurchasedComplete != null) {
                OnPurchasedComplete();
            }
        }

        public delegate void PurchasedResultsHandler ();
    }
}
