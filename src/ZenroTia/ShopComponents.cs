/*
 * Serializable containers for shop data: a titled pack of products, and a category's product list.
 * The list filters real-money products into consumable and non-consumable in-app codes and can
 * reset every product it holds.
 */
using System;
using System.Collections.Generic;

namespace ZenroTia
{
    [Serializable]
    public struct ShopItemsPack
    {
        public string title;
        public ShopProduct[] pack;

        /// <summary>
        /// Reads pack.Length, so pack must not be null.
        /// </summary>
        public bool isEmpty => pack.Length == 0;
    }

    [Serializable]
    public class ProductList
    {
        public ProductCategory category;
        public ShopProduct[] products;

        /// <summary>
        /// Each access builds a new instance, so callers never share one common empty list.
        /// </summary>
        public static ProductList empty => new ProductList();

        public string[] GetConsumableProductIDsForRealCurrency()
        {
            var list = new List<string>();
            for (var i = 0; i < products.Length; i++)
            {
                // The two filters split real-payment products by isConsumable, so each such code
                // lands in exactly one of the two arrays. Products without isRealPayment appear in
                // neither.
                if (products[i].isConsumable && products[i].isRealPayment)
                    list.Add(products[i].inAppCode);
            }

            return list.ToArray();
        }

        public string[] GetNonConsumableProductIDsForRealCurrency()
        {
            var list = new List<string>();
            for (var i = 0; i < products.Length; i++)
            {
                if (!products[i].isConsumable && products[i].isRealPayment)
                    list.Add(products[i].inAppCode);
            }

            return list.ToArray();
        }

        public void Reset()
        {
            for (var i = 0; i < products.Length; i++)
            {
                products[i].Reset();
            }
        }
    }
}
