/*
 * Lists the Action-category shop products that are not yet purchased, one PopupShop_ItemAction row
 * per product, or an empty placeholder when none are left. The list is rebuilt on every Show and
 * again each time PopupPurchaseAction reports a completed purchase while this panel is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenroTia;

namespace Quasatec.UI{
    public class PopupShop_CategoryPanelActions : PopupShop_CategoryPanel
    {
        [Space(6)]
        public PopupShop_ItemAction itemActionPref;

        public override void Show()
        {
            base.Show();
            Setup();
        }

        void Setup()
        {
            // Clean runs first so that repeated calls, from Show or from the purchase event, don't
            // pile up duplicate rows.
            Clean();
            ShopProduct[] actionProducts = ZenroTia.ShopBase.instance.GetProductsOfCategory(ProductCategory.Action);

            List<ShopProduct> productsForEquipment = new List<ShopProduct>();

            foreach(ShopProduct p in actionProducts)
            {
                if (!p.isPurchased)
                {
                    productsForEquipment.Add(p);
                }
            }

            if (productsForEquipment.Count > 0){
                foreach(ShopProduct product in productsForEquipment)
                {
                    // Each product in this category is expected to be a ShopProductAction; the
                    // `as` cast hands the row null for any other type.
                    CreateItem(product as ShopProductAction);
                }
            }
            else
            {
                CreateEmptyPlain();
            }
            
        }

        void CreateItem(ShopProductAction productAction)
        {
            PopupShop_ItemAction itemScript = Instantiate(itemActionPref, itemsContainer);
            itemScript.Setup(productAction);
        }

        private void OnEnable()
        {
            // The purchase listener is attached only while the panel is enabled and is removed in
            // OnDisable, so a disabled panel is not rebuilt.
            PopupPurchaseAction.OnItemPurchaseComplete += Setup;
        }

        private void OnDisable()
        {
            PopupPurchaseAction.OnItemPurchaseComplete -= Setup;
        }
    }
}
