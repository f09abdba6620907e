/*
 * Popup for buying one ShopProductAction. Show fills in its icon and price, and the buy button
 * starts the purchase. When the result arrives, the popup closes and raises the static
 * OnItemPurchaseComplete, whether or not the purchase succeeded.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Quasatec.UI {
    public class PopupPurchaseAction : UIScreenAdapter {
        public Image mainImg;
        public Text textPrice;

        ShopProductAction currentProductAction;

        public static event ItemPurchaseHandler OnItemPurchaseComplete;

        public void Show (ShopProductAction productAction) {
            base.Show();

            currentProductAction = productAction;
            mainImg.sprite = productAction.icon;
            textPrice.text = productAction.GetPrice();
        }

        public void OnBuyBtnClick () {
            // The handler unsubscribes itself, so it reacts to one result per subscription.
            currentProductAction.OnPurchaseResult += CurrentProductAction_OnPurchaseResult;
            currentProductAction.Purchase();
        }

        void CurrentProductAction_OnPurchaseResult(ZenroTia.ShopProduct product, bool success) {
            currentProductAction.OnPurchaseResult -= CurrentProductAction_OnPurchaseResult;

            Hide();
            NorifyAboutItemPurchasingComplete();
        }

        void NorifyAboutItemPurchasingComplete () {
            if (OnItemPurchaseComplete != null) {
                OnItemPurchaseComplete();
            }
        }

        public void OnCloseBtnClick () {
            Hide();
        }

        public delegate void ItemPurchaseHandler ();
    }

}
