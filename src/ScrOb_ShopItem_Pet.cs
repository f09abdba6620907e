/*
 * Data for a pet product: a PetType and its prefab. Purchases use the base flow only.
 */
using UnityEngine;

using ZenroTia;

[CreateAssetMenu(fileName = "ShopItem_Pet", menuName = "ScrObjects/ShopItem_Pet")]
public class ScrOb_ShopItem_Pet : ScrOb_ShopItem
{
    [Header("Pet properties:")]
    public PetType petType;
    public GameObject pref;
}
