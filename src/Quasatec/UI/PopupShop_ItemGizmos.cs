/*
 * An ammo offer row that shows the product's icon, title and price. A successful purchase raises
 * the static OnGizmosBought event, which the gizmos panel uses to drop the offer from its saved
 * list, then adds one unit of that bullet type and destroys the row.
 */
using UnityEngine;
using UnityEngine.UI;
using Quasatec.Shop;
using ZenroTia;

namespace Quasatec.UI
{
    public class PopupShop_ItemGizmos : MonoBehaviour
    {
        public delegate void GizmosBuyHandler(PopupShop_ItemGizmos itemGizmos);
        public static event GizmosBuyHandler OnGizmosBought;

        public Image iconImg;
    
        public Text textTitle;
        public Text priceText;

        ShopProductAmmo currentProductAmmo;

        public void Setup(ShopProductAmmo productAmmo)
        {
            currentProductAmmo = productAmmo;

            iconImg.sprite = currentProductAmmo.icon;
            textTitle.text = currentProductAmmo.GetTitle();
            priceText.text = GetPrice(currentProductAmmo);
        }

        string GetPrice(ShopProductAmmo productAmmo)
        {
            int price = productAmmo.price;

            // Prices above 1000 are shortened with "0.#": 1500 becomes "1.5 K" and 12000 becomes
            // "12 K", with the current culture's decimal separator. A price of exactly 1000 goes
            // to GetPrice.
            if (price > 1000)
            {
                return (price / 1000f).ToString("0.#") + " K";
            }

            return productAmmo.GetPrice();
        }

        public void OnBuyBtnClick()
        {
            currentProductAmmo.OnPurchaseResult += CurrentProductAmmo_OnPurchaseResult; ;
            currentProductAmmo.Purchase();
        }

        private void CurrentProductAmmo_OnPurchaseResult(ShopProduct product, bool success)
        {
            product.OnPurchaseResult -= CurrentProductAmmo_OnPurchaseResult; ;

            if (success)
            {
                ItemBought();
            }
        }

        void ItemBought()
        {
            // The event is raised before Destroy, so listeners can still read GetProduct from this
            // row.
            if (OnGizmosBought != null)
            {
                OnGizmosBought(this);
            }

            // Adds one unit of the product's bullet type through BulletManager.
            BulletManager.instance.AddAmmo(currentProductAmmo.bulletType, 1);
            Destroy(gameObject);
        }

        public ShopProductAmmo GetProduct()
        {
            return currentProductAmmo;
        }

    }
}
