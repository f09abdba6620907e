/*
 * Base shop product asset (ShopBase lists): display data, price, payment type and the purchase; in-game
 * money is checked and spent here, real money succeeds only when the store confirms via InAppPurchaser.
 */
using UnityEngine;

namespace ZenroTia
{
    public class ShopProduct : ScriptableObject
    {
        public delegate void PurchaseResultHandler(ShopProduct product, bool success);
        public event PurchaseResultHandler OnPurchaseResult;

        public Sprite icon;
        [Space(6f)]
        public string titleCode;
        public string descCode;
        [Space(10f)]
        public PaymentType paymentType;
        public string inAppCode;
        public int price;
        [Space(10f)]
        public bool isConsumable;

        public bool isPurchased => IsPurchased();
        public bool isRealPayment => paymentType == PaymentType.Real;

        private bool isSecondaryCurrency => paymentType == PaymentType.SecondaryCurrency || paymentType == PaymentType.NK;

        // Products without a store code (in-game money ones) are stored under the asset name.
        private string prefsKey => "SHOP_PRODUCT_" + (string.IsNullOrEmpty(inAppCode) ? name : inAppCode);

        public virtual void Purchase()
        {
            if (isRealPayment)
            {
                RealPurchase();
                return;
            }

            if (!Bank.isInitialized || !HaveEnoughMoney())
            {
                NotifyAboutPurchaseResult(false);
                return;
            }

            SpendMoney();
            PurchaseSuccess();
        }

        private bool HaveEnoughMoney()
        {
            return isSecondaryCurrency ? Bank.instance.IsEnoughSecondaryCurrency(price) : Bank.instance.IsEnoughMainCurrency(price);
        }

        private void SpendMoney()
        {
            if (isSecondaryCurrency)
                Bank.instance.SpendSecondaryCurrency(price);
            else
                Bank.instance.SpendMainCurrency(price);
        }

        private void RealPurchase()
        {
            if (!InAppPurchaser.isInitialized)
            {
                NotifyAboutPurchaseResult(false);
                return;
            }

            InAppPurchaser.OnPurchaseSuccess += InAppPurchaser_OnPurchaseSuccess;
            InAppPurchaser.OnPurchaseFail += InAppPurchaser_OnPurchaseFail;
            InAppPurchaser.instance.Purchase(this);
        }

        private void InAppPurchaser_OnPurchaseSuccess(ShopProduct product)
        {
            if (product != this)
                return;

            UnsignOnStoreResults();
            PurchaseSuccess();
        }

        private void InAppPurchaser_OnPurchaseFail(ShopProduct product)
        {
            if (product != this)
                return;

            UnsignOnStoreResults();
            NotifyAboutPurchaseResult(false);
        }

        private void UnsignOnStoreResults()
        {
            InAppPurchaser.OnPurchaseSuccess -= InAppPurchaser_OnPurchaseSuccess;
            InAppPurchaser.OnPurchaseFail -= InAppPurchaser_OnPurchaseFail;
        }

        /// <summary>
        /// Consumables are granted at once. Others are recorded as owned (real-money ones are
        /// owned through the store's receipt); subclasses apply them when that fits.
        /// </summary>
        protected virtual void PurchaseSuccess()
        {
            if (isConsumable)
                Apply();
            else if (!isRealPayment)
                PlayerPrefs.SetInt(prefsKey, 1);

            if (SFXManager.instance != null)
                SFXManager.instance.PlayPurchaseSFX();

            NotifyAboutPurchaseResult(true);
        }

        /// <summary>
        /// Gives the product as part of a bought action (ShopProductAction): recorded as owned
        /// like a bought one, then applied. Real-money products stay owned by receipt only.
        /// </summary>
        internal void GiveWithAction()
        {
            if (!isConsumable && !isRealPayment)
                PlayerPrefs.SetInt(prefsKey, 1);

            Apply();
        }

        private void NotifyAboutPurchaseResult(bool success)
        {
            if (OnPurchaseResult != null)
                OnPurchaseResult(this, success);
        }

        /// <summary>
        /// Grants or equips what the product gives. The base product has nothing of its own to give.
        /// </summary>
        public virtual void Apply()
        {
        }

        /// <summary>
        /// Order matters: consumables are never owned, real-money products ask the store, a
        /// price of 0 is owned, the rest read the stored flag.
        /// </summary>
        protected virtual bool IsPurchased()
        {
            if (isConsumable)
                return false;

            if (isRealPayment)
                return InAppPurchaser.isInitialized && InAppPurchaser.instance.IsPurchased(this);

            if (price == 0)
                return true;

            return PlayerPrefs.GetInt(prefsKey, 0) == 1;
        }

        /// <summary>
        /// Real-money products show the store's price; until the store is ready, fixed text.
        /// </summary>
        public string GetPrice()
        {
            if (isRealPayment)
                return InAppPurchaser.isInitialized ? InAppPurchaser.instance.GetPrice(this) : "0.00$";

            return price.ToString();
        }

        public virtual string GetTitle()
        {
            return LocalizationDictionary.GetWords(titleCode);
        }

        public virtual string GetDescription()
        {
            return LocalizationDictionary.GetWords(descCode);
        }

        public void Reset()
        {
            PlayerPrefs.DeleteKey(prefsKey);
        }
    }
}
