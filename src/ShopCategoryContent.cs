/*
 * Pairs one shop category with its products for Inspector setup. It can list the products paid
 * with real money and clear the stored purchases of every product.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using ZenroTia;

[Serializable]
public struct ShopCategoryContent
{
    public ShopCategoryType category;
    public ShopProduct[] items;


    /// <summary>
    /// Builds a new list on every call, keeping only items whose payment type is Real.
    /// </summary>
    public List<ShopProduct> GetPurchasableItems()
    {
        List<ShopProduct> purchasableList = new List<ShopProduct>();
        foreach(ShopProduct item in items)
        {
            if (item.isRealPayment) { purchasableList.Add(item); }
        }
        return purchasableList;
    }

    public void ResetItems()
    {
        foreach (ShopProduct item in items) { item.Reset(); }
    }
}
