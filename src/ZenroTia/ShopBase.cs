/*
 * Scene singleton that holds the shop's product lists by category. It gathers in-app codes for
 * real-money products across all lists, split into consumable and non-consumable. Lookups scan the
 * lists in order and return the first match. The first ShopBase to wake becomes the instance, and
 * later ones are left in place but ignored.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZenroTia
{
    public class ShopBase : MonoBehaviour
    {

        public static ShopBase instance { get; private set; }

        public static bool isInitialized
        {
            get { return instance != null; }
        }

        public ProductList[] productLists;

        private void Awake()
        {
            CreateSingleton();
        }

        private void CreateSingleton()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        public ProductList GetProductsListOfCategory(ProductCategory category)
        {
            for (var i = 0; i < productLists.Length; i++)
            {
                if (productLists[i].category.Equals(category))
                    return productLists[i];
            }

            // An unknown category yields a new empty list whose products array is null, so
            // GetProductsOfCategory returns null in that case.
            return ProductList.empty;
        }

        public ShopProduct[] GetProductsOfCategory(ProductCategory category)
        {
            var list = GetProductsListOfCategory(category);
            return list.products;
        }

        /// <summary>
        /// Для регистрации консьумабл методов с реальной оплатой
        /// </summary>
        public string[] GetConsumableRealPaymentIDs()
        {
            var fullList = new List<string>();
            for (var i = 0; i < productLists.Length; i++)
            {
                // Codes are appended in list order, and a code that appears in two lists is added
                // twice.
                fullList.AddRange(productLists[i].GetConsumableProductIDsForRealCurrency());
            }

            return fullList.ToArray();
        }

        /// <summary>
        /// Для регистрации неконсьюмабл методов с реальной оплатой
        /// </summary>
        public string[] GetNonConsumableRealPaymentIDs()
        {
            var fullList = new List<string>();
            for (var i = 0; i < productLists.Length; i++)
            {
                fullList.AddRange(productLists[i].GetNonConsumableProductIDsForRealCurrency());
            }

            return fullList.ToArray();
        }

        #region Debug

        [ContextMenu("Reset all purchases")]
        public void ResetAll()
        {
            for (var i = 0; i < productLists.Length; i++)
            {
                productLists[i].Reset();
            }
            
            Debug.Log("All product info was cleaned;");
        }

        #endregion
    }
}
