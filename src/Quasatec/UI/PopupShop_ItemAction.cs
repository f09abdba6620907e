/*
 * An action offer row that shows a product's icon, title and description. A click opens UIHome's
 * purchase popup for that product, and the row destroys itself once the product reports a
 * successful purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using Quasatec.Shop;
using ZenroTia;

namespace Quasatec.UI
{
    public class PopupShop_ItemAction : MonoBehaviour
    {

        public Image mainImg;

        public Text textTitle;
        public Text textDescription;

        ShopProductAction currentProductAction;

        public void Setup(ShopProductAction productAction)
        {
            currentProductAction = productAction;
            mainImg.sprite = productAction.icon;

            textTitle.text = currentProductAction.GetTitle();
            textDescription.text = currentProductAction.GetDescription();

            // Each Setup call adds a subscription and OnDestroy removes one. OnDestroy
            // dereferences currentProductAction, so Setup must have been called first.
            currentProductAction.OnPurchaseResult += CurrentProductAction_OnPurchaseResult;
        }

        private void CurrentProductAction_OnPurchaseResult(ShopProduct product, bool success)
        {
            if (success)
            {
                Destroy(gameObject);
            }
        }

        public void OnClick()
        {
            UIHome.instance.ShowPopupPurchaseAction(currentProductAction);  
        }

        void OnDestroy()
        {
            currentProductAction.OnPurchaseResult -= CurrentProductAction_OnPurchaseResult;
        }

    }
}
