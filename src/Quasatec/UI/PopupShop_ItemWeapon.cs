/*
 * A weapon product row that shows the equipped marker and either the Equip or the Buy button,
 * based on the product's purchase state. A single click handler applies an owned weapon, or buys
 * the weapon and applies it once the purchase succeeds. Each apply raises the static
 * OnWeaponBought event, for equipping as well as for buying. PopupShop_CategoryPanelBarrels
 * listens to that event to rebuild its list.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenroTia;
using Quasatec.Shop;


namespace Quasatec.UI
{
    public class PopupShop_ItemWeapon : MonoBehaviour
    {
        public delegate void WeaponBoyHandler(ShopProduct_Weapons productWeapon);
        public static event WeaponBoyHandler OnWeaponBought;

        public Image iconImg;

        public Image priceMoneyIcon;

        public Text textTitle;
        public Text textDescription;
        public Text priceText;

        [Space(6)]
        public GameObject activatedMarkerImg;
        public GameObject buttonEquip;
        public GameObject buttenBuy;

        ShopProduct_Weapons currentProductWeapon;

        /// <summary>
        /// `equiped` sets only the marker; isPurchased decides which of the two buttons is active.
        /// </summary>
        public void Setup(ShopProduct_Weapons productWepon, bool equiped)
        {
            currentProductWeapon = productWepon;

            iconImg.sprite = currentProductWeapon.icon;
            textTitle.text = currentProductWeapon.GetTitle();
            textDescription.text = currentProductWeapon.GetDescription();
            priceText.text = GetPrice(currentProductWeapon);

            activatedMarkerImg.SetActive(equiped);

            buttonEquip.SetActive(productWepon.isPurchased);
            buttenBuy.SetActive(!productWepon.isPurchased);
        }

        string GetPrice(ShopProduct_Weapons productWepon)
        {
            // For real-payment products the coin icon is hidden and GetPrice is used unchanged.
            // Other prices above 1000 are shortened as in the gizmo rows, so 2500 shows as "2.5
            // K".
            if (productWepon.isRealPayment)
            {
                priceMoneyIcon.gameObject.SetActive(false);
                return productWepon.GetPrice();
            }


            int price = productWepon.price;

            if (price > 1000)
            {
                return (price / 1000f).ToString("0.#") + " K";
            }

            return productWepon.GetPrice();
        }

        public void OnBuyBtnClick()
        {

            // An owned weapon is applied at once; otherwise the listener is attached before
            // Purchase is called.
            if (currentProductWeapon.isPurchased) 
            {
                ApplyWeapon();
            }
            else
            {
                currentProductWeapon.OnPurchaseResult += CurrentProductWeapon_OnPurchaseResult;
                currentProductWeapon.Purchase();
            }
                
            
        }

        void ApplyWeapon()
        {
            // OnWeaponBought fires only after Apply, so listeners rebuilding the list see the
            // newly equipped skin.
            currentProductWeapon.Apply();

            if (OnWeaponBought != null)
            {
                OnWeaponBought(currentProductWeapon);
            }
        }

        private void CurrentProductWeapon_OnPurchaseResult(ShopProduct product, bool success)
        {
            // The handler detaches on its first result and applies the weapon only on success.
            product.OnPurchaseResult -= CurrentProductWeapon_OnPurchaseResult;

            if (success)
            {
                ApplyWeapon();
            }
        }
    }
}
