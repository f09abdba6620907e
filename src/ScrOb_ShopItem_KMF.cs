/*
 * In-app money pack. Buying it adds KMFCount to main currency, plays the money sound, and builds
 * its title and description from that count instead of localization codes.
 */
using UnityEngine;

using ZenroTia;

[CreateAssetMenu(fileName = "ShopItem_KMF", menuName = "ScrObjects/ShopItem_KMF")]
public class ScrOb_ShopItem_KMF : ScrOb_ShopItem
{
    [Header("KMF properties:")]
    public int KMFCount;




    public override void Apply()
    {
        base.Apply();
        Bank.instance.AddMainCurrency(KMFCount);
    }

    protected override void PlayBoughtSFX()
    {
        SFXManager.instance.PlayPurchaseOrGetMoney();
    }

    /// <summary>
    /// Example: KMFCount 100 gives "100" plus the localized ID_KMF word.
    /// </summary>
    public override string GetTitle()
    {
        return KMFCount + " " + LocalizationDictionary.GetWords("ID_KMF");
    }
    public override string GetDescription()
    {
        string desc = LocalizationDictionary.GetWords("ID_GET");
        desc += " " + KMFCount + " ";
        desc += LocalizationDictionary.GetWords("ID_KMF");
        return desc;
    }
    public override string GetValueDescription()
    {
        return KMFCount.ToString();
    }

}
