/*
 * Base for store-specific purchase backends. Subclasses implement setup, lookup, pricing and
 * buying, and report each result through the two Notify methods, which clear the pending product
 * before raising the events. purchasingProduct marks the one request in flight, and isAvailable is
 * false while it is set.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace ZenroTia
{
    [Serializable]
    public abstract class InAppPurchaserBehavior 
    {
        public bool isInitialized => IsInitialized();
	    public bool isAvailable => purchasingProduct == null;

	    public delegate void PurchaseSuccess(ShopProduct shopProduct);
        public event PurchaseSuccess OnPurchaseSuccess;
        
	    public delegate void PurchaseFail(ShopProduct shopProduct);
	    public event PurchaseFail OnPurchaseFail;

	    protected ShopProduct purchasingProduct;
	    
        protected abstract bool IsInitialized();
        public abstract void Initialize();
        public abstract bool IsPurchased(ShopProduct shopProduct);
        public abstract void Purchase(ShopProduct shopProduct);
        public abstract string GetPrice(ShopProduct shopProduct);

        protected virtual void NotifyAboutPurchaseSuccess(ShopProduct shopProduct)
        {
            CleanPurchasingProduct(shopProduct);
            if (OnPurchaseSuccess != null)
                OnPurchaseSuccess(shopProduct);
        }

        protected virtual void NotifyAboutPurchaseFail(ShopProduct shopProduct)
        {
            CleanPurchasingProduct(shopProduct);
            if (OnPurchaseFail != null)
                OnPurchaseFail(shopProduct);
        }

        protected void CleanPurchasingProduct(ShopProduct shopProduct)
        {
            // Only a matching product is cleared, so a result for a different product leaves the
            // pending request in place.
            if (purchasingProduct == shopProduct)
                purchasingProduct = null;
        }
    }
}
