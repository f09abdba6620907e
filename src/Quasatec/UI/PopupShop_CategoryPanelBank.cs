/*
 * Rebuilds the Currency-category product list on every Show, with one PopupShop_ItemBank row per
 * product, or an empty placeholder when the category has no products.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenroTia;

namespace Quasatec.UI
{
    public class PopupShop_CategoryPanelBank : PopupShop_CategoryPanel
    {

        [Space(6)]
        public PopupShop_ItemBank itemBankPref;

        public override void Show()
        {
            base.Show();
            UpdateInfo();
        }

        void UpdateInfo()
        {

            // Clearing first keeps rows from being duplicated when Show is called again.
            Clean();

            ShopProduct[] currencyProducts = ZenroTia.ShopBase.instance.GetProductsOfCategory(ProductCategory.Currency);

            if (currencyProducts.Length > 0)
            {
                foreach (ShopProduct currencyProduct in currencyProducts)
                {
                     CreateBankItem(currencyProduct);
                }
            }
            else
            {
                CreateEmptyPlain();
            }

        }

        void CreateBankItem(ShopProduct product)
        {
            PopupShop_ItemBank itemScript = Instantiate(itemBankPref, itemsContainer);
            itemScript.Setup(product);
        }


    }
}
