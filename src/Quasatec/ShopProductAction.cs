/*
 * A shop action (the vending machine's offers): a pack of products sold together at one price;
 * buying it gives every product of the pack as if bought.
 */
using UnityEngine;
using ZenroTia;

namespace Quasatec
{
    [CreateAssetMenu(fileName = "ProductAction", menuName = "Shop/Action")]
    public class ShopProductAction : ZenroTia.ShopProduct
    {
        [Header("Action properties:")]
        public ShopItemsPack items;

        // Runs only after the action itself was paid for (or confirmed by the store).
        protected override void PurchaseSuccess()
        {
            if (items.pack != null)
            {
                foreach (ZenroTia.ShopProduct product in items.pack)
                    product.GiveWithAction();
            }

            base.PurchaseSuccess();
        }
    }
}
