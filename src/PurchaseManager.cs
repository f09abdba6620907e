/*
 * Wraps Unity IAP. On Start it registers every shop item sold for money as a consumable or
 * non-consumable product keyed by its in-app code, and it keeps the controller the store hands
 * back on success. BuyProductID remembers the requested shop item and starts the purchase. The
 * store later calls ProcessPurchase, which completes the item only when the product id matches
 * that remembered item. Success and failure are reported through static events, and because the
 * controller fields are static, initialization state is shared by every instance.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class PurchaseManager : MonoBehaviour, IStoreListener
{
    #region Values
    //-------------------------------------------------------------------------

    public static PurchaseManager instance;

    public delegate void OnSuccessPurchase(PurchaseEventArgs args);
    public static event OnSuccessPurchase OnPurchaseConsumable;

    public delegate void OnFailedPurchase(Product product, PurchaseFailureReason failureReason);
    public static event OnFailedPurchase PurchaseFailed;

    private static IStoreController m_StoreController;  // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public ShopBase shopBase;

    /// <summary>
    /// The one item awaiting a store callback; a second BuyProductID call before the callback
    /// replaces it.
    /// </summary>
    ScrOb_ShopItem curPurchasedItem;

    //-------------------------------------------------------------------------
    #endregion
    #region Monobehaviour



    void Awake()
    {
        // A later duplicate removes only this component, leaving the first instance in place.
        if (instance != null){Destroy(this); return;}
        else instance = this;
    }



    void Start()
    {
        InitializePurchasing();
    }



    void OnDisable()
    {
    }



    //-------------------------------------------------------------------------
    #endregion
    #region Methods


    public static bool isInitialized {get{return IsInitialized();}}

    public static bool isNotInitialized {get{return !IsInitialized();}}

    public static bool IsPurchased(string id)
    {
        // Ownership is read from hasReceipt; this needs initialization to have finished, because
        // the controller field stays null until then.
        if (m_StoreController.products.WithID(id).hasReceipt)
            return true;
        else
            return false;
    }


    public void InitializePurchasing()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        var productList = shopBase.GetPurchasableForMoney();

        // An empty list is only logged; initialization still proceeds with no products.
        if (productList.Count == 0)
        {
            Debug.LogError("No items in shop base");
        }

        for (int i = 0; i < productList.Count; i++)
        {
            if (productList[i].isConsumable)
            {
                builder.AddProduct(productList[i].inAppCode, ProductType.Consumable);
            }
            else
            {
                builder.AddProduct(productList[i].inAppCode, ProductType.NonConsumable);
            }
        }
        // Asynchronous: the result arrives later through OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }



    public static bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }



    public void BuyProductID(ScrOb_ShopItem _purchasedItem)
    {
        // Before initialization the request is dropped with no failure event.
        if (IsInitialized())
        {
            Debug.Log("Try to buy: " + _purchasedItem.prefsKey);

            curPurchasedItem = _purchasedItem;

            Product product = m_StoreController.products.WithID(curPurchasedItem.inAppCode);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                // Routed through the same path as store-reported failures; product may be null
                // here.
                OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
            }
        }
    }



    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }



    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }



    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // An ordinal comparison of the store product id with the remembered item's in-app code
        // decides whether the purchase is applied.
        if (curPurchasedItem != null && String.Equals(args.purchasedProduct.definition.id, curPurchasedItem.inAppCode, StringComparison.Ordinal))
        {
            OnSuccess(args);
        }
        else
        {
            Debug.Log(String.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }



        // Returned on both branches, so the store treats the transaction as finished even when the
        // product was not recognized.
        return PurchaseProcessingResult.Complete;
    }



    protected virtual void OnSuccess(PurchaseEventArgs args)
    {
        if (OnPurchaseConsumable != null)
            OnPurchaseConsumable(args);

        // Subscribers are notified before the shop item applies its purchase.
        curPurchasedItem.ProceedPurchase();
        Debug.Log(curPurchasedItem.inAppCode + " Buyed!");
    }



    protected virtual void OnFailedP(Product product, PurchaseFailureReason failureReason)
    {
        if (PurchaseFailed != null)
            PurchaseFailed(product, failureReason);

        // A null product is printed as "null" instead of having its id read.
        Debug.Log(String.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
        product != null ? product.definition.storeSpecificId : "null", failureReason));
    }
    



    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        OnFailedP(product, failureReason);
    }


    
    public string getLocalizedPrice(string id)
    {
        return m_StoreController.products.WithID(id).metadata.localizedPriceString;
    }



    //-------------------------------------------------------------------------
    #endregion
}
