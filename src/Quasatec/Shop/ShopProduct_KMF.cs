/*
 * Shop product that adds countOfKMF to the bank's main currency when applied. Its title is the
 * amount, and its description wraps the amount in localized words.
 */
using System;
using UnityEngine;
using ZenroTia;

namespace Quasatec.Shop
{
    [CreateAssetMenu(fileName = "ProductKMF", menuName = "Shop/KMF")]
    public class ShopProduct_KMF : ShopProduct
    {
        [Header("Currency properties:")]
        public int countOfKMF;


        public override void Purchase()
        {
            // Throws before the base purchase runs if the Bank is not initialized, since Apply
            // needs Bank.instance.
            if(Bank.isInitialized)
            {
                base.Purchase();
            }
            else
            {
				throw new Exception("Bank is not initialized. Can not buy money");
            }
        }

        public override void Apply()
        {
            Bank.instance.AddMainCurrency(countOfKMF);
        }

        public override string GetTitle()
        {
            return countOfKMF.ToString();
        }

        public override string GetDescription()
        {
            return LocalizationDictionary.GetWords("ID_BUY") + " " + countOfKMF.ToString() + " " + LocalizationDictionary.GetWords("ID_KMF_TITLE");
        }
    }
}
