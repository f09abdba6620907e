/*
 * A product type with no fields or behaviour of its own. It relies entirely on the base shop item.
 */
using UnityEngine;

using ZenroTia;

[CreateAssetMenuAttribute(fileName = "ShopItem_NK", menuName = "ScrObjects/ShopItem_NK")]
public class ScrOb_ShopItem_NK : ScrOb_ShopItem
{
}
