/*
 * In-app purchaser over Unity Purchasing: registers the shop's real-money products, reads prices and
 * receipts from the store, and reports a purchase done only from ProcessPurchase of the product bought.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace ZenroTia
{
    /// <summary>
    /// Unity IAP store listener behind the shop's purchaser interface; the store reports every
    /// result back to this object because it is the listener passed to UnityPurchasing.Initialize.
    /// </summary>
    public class StandartPurchaser : InAppPurchaserBehavior, IStoreListener
    {
        /// <summary>
        /// Both fields are set only in OnInitialized, so until the store answers, every product
        /// lookup gives null.
        /// </summary>
        private IStoreController storeController;
        private IExtensionProvider storeExtensionProvider;

        protected override bool IsInitialized()
        {
            return storeController != null && storeExtensionProvider != null;
        }

        /// <summary>
        /// Returns at once if the store is already set up or ShopBase has no products yet.
        /// Otherwise it registers every real-money ID from ShopBase and starts store set-up, which
        /// ends later in OnInitialized or OnInitializeFailed. Purchase and GetPrice called before
        /// then see no product.
        /// </summary>
        public override void Initialize()
        {
            if (IsInitialized())
                return;

            if (!ShopBase.isInitialized)
            {
                Debug.LogError("StandartPurchaser: no ShopBase, no products to register.");
                return;
            }

            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            foreach (string id in ShopBase.instance.GetConsumableRealPaymentIDs())
                builder.AddProduct(id, ProductType.Consumable);

            foreach (string id in ShopBase.instance.GetNonConsumableRealPaymentIDs())
                builder.AddProduct(id, ProductType.NonConsumable);

            UnityPurchasing.Initialize(this, builder);
        }

        private Product GetStoreProduct(ShopProduct shopProduct)
        {
            if (!IsInitialized())
                return null;

            // The lookup uses the shop product's inAppCode, which must match one of the IDs
            // registered in Initialize.
            return storeController.products.WithID(shopProduct.inAppCode);
        }

        public override bool IsPurchased(ShopProduct shopProduct)
        {
            Product product = GetStoreProduct(shopProduct);
            // True only when the store holds a receipt for the product; false before
            // initialization.
            return product != null && product.hasReceipt;
        }

        /// <summary>
        /// Fails at once through NotifyAboutPurchaseFail when the store is not ready or the product
        /// can't be bought. Otherwise the outcome arrives later in ProcessPurchase or
        /// OnPurchaseFailed.
        /// </summary>
        public override void Purchase(ShopProduct shopProduct)
        {
            Product product = GetStoreProduct(shopProduct);

            if (product == null || !product.availableToPurchase)
            {
                Debug.Log("StandartPurchaser: product not available: " + shopProduct.inAppCode);
                NotifyAboutPurchaseFail(shopProduct);
                return;
            }

            // Set before InitiatePurchase because both result callbacks read this inherited field
            // to decide which shop product to report.
            purchasingProduct = shopProduct;
            storeController.InitiatePurchase(product);
        }

        public override string GetPrice(ShopProduct shopProduct)
        {
            Product product = GetStoreProduct(shopProduct);
            // Before initialization, or for an unknown code, the fixed text "0.00$" is shown
            // instead of a store price.
            return product != null ? product.metadata.localizedPriceString : "0.00$";
        }

        #region IStoreListener

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            storeController = controller;
            storeExtensionProvider = extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("StandartPurchaser: store initialization failed: " + error);
        }

        /// <summary>
        /// Only the product being bought counts; anything else is acknowledged and ignored.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // IDs are compared by exact ordinal match. A purchase for any other ID, or one
            // arriving while nothing is being bought, is only logged.
            if (purchasingProduct != null && string.Equals(e.purchasedProduct.definition.id, purchasingProduct.inAppCode, StringComparison.Ordinal))
                NotifyAboutPurchaseSuccess(purchasingProduct);
            else
                Debug.Log("StandartPurchaser: unrecognized product: " + e.purchasedProduct.definition.id);

            // Complete is returned in both branches, so the store treats every delivered
            // transaction as finished, including the ones ignored here.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
            Debug.Log("StandartPurchaser: purchase failed: " + (i != null ? i.definition.storeSpecificId : "null") + ", " + p);

            // The failure is reported for the recorded product without checking that it is the
            // product the store says failed.
            if (purchasingProduct != null)
                NotifyAboutPurchaseFail(purchasingProduct);
        }

        #endregion
    }
}
