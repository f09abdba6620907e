/*
 * A currency product row that shows the product's title and price. The buy button listens for the
 * purchase result and then calls Purchase. ItemBought has no body, so a successful purchase
 * changes nothing in this row.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenroTia;

namespace Quasatec.UI
{
    public class PopupShop_ItemBank : MonoBehaviour
    {

        public Text textTitle;
        public Text priceText;

        ShopProduct currentProduct;

        public void Setup(ShopProduct bankProduct)
        {
            currentProduct = bankProduct;

            textTitle.text = currentProduct.GetTitle();
            priceText.text = GetPrice(bankProduct);

        }

        string GetPrice(ShopProduct product)
        {

            return product.GetPrice();

        }

        public void OnBuyBtnClick()
        {
            // The listener is attached before Purchase, so a result raised during Purchase itself
            // is still received; the handler detaches on its first result.
            currentProduct.OnPurchaseResult += CurrentProductAmmo_OnPurchaseResult; ;
            currentProduct.Purchase();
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

        }
    }
}
