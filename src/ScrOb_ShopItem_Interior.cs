/*
 * Data for an interior product: an InteriorType and a prefab. It adds no behaviour, so buying it
 * runs only the base flow.
 */
using UnityEngine;

using ZenroTia;

[CreateAssetMenu(fileName = "ShopItem_Interior", menuName = "ScrObjects/ShopItem_Interior")]
public class ScrOb_ShopItem_Interior : ScrOb_ShopItem
{
    [Header("Interior properties:")]
    public InteriorType interiorType;
    public GameObject pref;
}
