/*
 * Base shop product asset. It holds display data, the price and payment type, and the purchase,
 * price and ownership logic. In-game money purchases finish inside Purchase. Real-money purchases
 * are handed to PurchaseManager, which later calls ProceedPurchase. Subclasses override Apply to
 * grant their contents, and override the rent methods, which by default report "cannot rent".
 */
using UnityEngine;

using ZenroTia;

[CreateAssetMenu(fileName = "ShopItem", menuName = "ScrObjects/ShopItem")]
public class ScrOb_ShopItem : ScriptableObject
{
    public Sprite icon;
    [Space(6f)]
    public string titleCode;
    public string descCode;
    [Space(10f)]
    public string prefsKey;
    public PaymentType paymentType;
    public string inAppCode;
    public int price;
    public int rentPrice;
    [Space(10f)]
    public bool isConsumable;
    public bool canRent;

    public bool isPurchased
    {
        get { return IsPurchased(); }
    }
    public bool isRealPayment
    {
        get { return paymentType == PaymentType.Real; }
    }

    /// <summary>
    /// Consumables are never recorded as owned, so they can be bought again.
    /// </summary>
    private void Buy()
    {
        if(isConsumable) { return; }
        PlayerPrefs.SetInt(prefsKey, 1);
    }

    public bool Purchase()
    {
        // Ownership is written before the payment branch. A Real item returns false here, and
        // Apply runs only later through ProceedPurchase.
        if (!HaveEnoughMoney()) { return false; }
        Buy();

        if(paymentType == PaymentType.Real)
        {
            RealPurchase();
            return false;
        }
        else if(paymentType == PaymentType.Free)
        {
            // PaymentType.Free items cost price in main currency. Any other type was already
            // refused by HaveEnoughMoney.
            Bank.instance.SpendMainCurrency(price);
        }

        Apply();
        PlayBoughtSFX();

        return true;
    }
    private void RealPurchase()
    {
        PurchaseManager.instance.BuyProductID(this);
    }


    public void ProceedPurchase()
    {
        Apply();
        PlayBoughtSFX();
    }

    public virtual void Apply()
    {
        ShopPopUp.instance.UpdateContent();
    }

    protected virtual void PlayBoughtSFX()
    {
        SFXManager.instance.PlayPurchaseSFX();
    }
    public virtual bool Rent()
    {
        return false;
    }

    public virtual bool IsRented()
    {
        return false;
    }
    public virtual int GetRentTimeLeft()
    {
        return 0;
    }

    /// <summary>
    /// Order matters. Consumables are never owned. A price of 0 counts as owned whatever the
    /// payment type. Real items ask the store. Everything else reads the PlayerPrefs flag and
    /// creates it as 0 when it is missing.
    /// </summary>
    protected virtual bool IsPurchased()
    {
        if(isConsumable) { return false; }

        if(price == 0) { return true; }
        if(paymentType == PaymentType.Real)
        {
            return PurchaseManager.IsPurchased(inAppCode);
        }

        if (!PlayerPrefs.HasKey(prefsKey)) { PlayerPrefs.SetInt(prefsKey, 0); }
        if (PlayerPrefs.GetInt(prefsKey) == 0) { return false; }

        return true;
    }
    private bool HaveEnoughMoney()
    {
        // Real payments are always allowed to proceed, because the store decides. Types other than
        // Real and Free are always refused.
        if(paymentType == PaymentType.Real) { return true; }

        if(paymentType == PaymentType.Free)
        {
            return Bank.instance.IsEnoughMainCurrency(price);
        }
        return false;
    }

    public string GetPrice()
    {
        if (paymentType == PaymentType.Real)
        {
            // Until PurchaseManager is initialized, Real items show fixed text instead of a store
            // price.
            if (PurchaseManager.isInitialized) { return PurchaseManager.instance.getLocalizedPrice(inAppCode); }
            return "0.00$";
        }
        return price.ToString();
    }

    public void Reset()
    {
        PlayerPrefs.SetInt(prefsKey, 0);
    }

    public virtual string GetTitle()
    {
        return LocalizationDictionary.GetWords(titleCode);
    }
    public virtual string GetDescription()
    {
        return LocalizationDictionary.GetWords(descCode);
    }

    public virtual string GetValueDescription()
    {
        return "";
    }
}
