/*
 * Serves as the front for in-app purchases. On Start it claims the singleton, gets a behavior for
 * the inspector's purchaser type from the factory, and initializes it. Purchase subscribes to the
 * behavior's result events only for one request and relays the outcome through the static events,
 * unsubscribing on either result. A request the behavior cannot take fails right away through the
 * same static fail event.
 */
using UnityEngine;

namespace ZenroTia
{
    public class InAppPurchaser : MonoBehaviour
    {
        public delegate void PurchaseSuccess(ShopProduct shopProduct);
        public static event PurchaseSuccess OnPurchaseSuccess;

        public delegate void PurchaseFail(ShopProduct shopProduct);
        public static event PurchaseFail OnPurchaseFail;

        public static InAppPurchaser instance { get; private set; }

        public static bool isInitialized => IsInitialized();
        

        public PurchaserType purchaser;

        private InAppPurchaserBehavior behavior;

        private static bool IsInitialized()
        {
            // Both instance and behavior are set in Start, so this returns false until Start has
            // run.
            return instance != null && instance.behavior.isInitialized;
        }

        private void CreateSingleton()
        {
            if (instance == null)
            {
                instance = this;
            }
        }
        
        private void Start()
        {
            CreateSingleton();
            Initialize();
        }

        public void Initialize()
        {
            behavior = InAppPurchaserFactory.CreatePurchaserBehavior(purchaser);
            behavior.Initialize();
        }

        public bool IsPurchased(ShopProduct shopProduct)
        {
            return behavior.IsPurchased(shopProduct);
        }

        public void Purchase(ShopProduct shopProduct)
        {
            // isAvailable is true only while no product is pending, so a second request made
            // during a pending one fails at once.
            if (behavior.isAvailable)
            {
                // Subscribing before the call means a result raised synchronously inside Purchase
                // still reaches these handlers.
                SignOnPurchaseResults();
                behavior.Purchase(shopProduct);
            }
            else
                NotifyAboutPurchaseFail(shopProduct);
        }

        private void SignOnPurchaseResults()
        {
            behavior.OnPurchaseFail += NotifyAboutPurchaseFail;
            behavior.OnPurchaseSuccess += NotifyAboutPurchaseSuccess;
        }

        public string GetPrice(ShopProduct shopProduct)
        {
            return behavior.GetPrice(shopProduct);
        }

        protected virtual void NotifyAboutPurchaseSuccess(ShopProduct shopProduct)
        {
            // Unsubscribing first keeps this request's handlers from firing for a later purchase.
            // Removing a handler that was never added, as on the early-fail path, has no effect.
            UnsignOnPurchaseResults();
            if (OnPurchaseSuccess != null)
                OnPurchaseSuccess(shopProduct);
        }

        private void UnsignOnPurchaseResults()
        {
            behavior.OnPurchaseFail -= NotifyAboutPurchaseFail;
            behavior.OnPurchaseSuccess -= NotifyAboutPurchaseSuccess;
        }

        protected virtual void NotifyAboutPurchaseFail(ShopProduct shopProduct)
        {
            UnsignOnPurchaseResults();
            if (OnPurchaseFail != null)
                OnPurchaseFail(shopProduct);
        }
    }
}
