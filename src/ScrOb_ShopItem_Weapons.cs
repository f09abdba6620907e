/*
 * Weapon skin product. It names the skin and its prefab, and once applied it switches the equipped
 * weapon skin after the shop UI refreshes.
 */
using UnityEngine;

using ZenroTia;

[CreateAssetMenu(fileName = "ShopItem_Weapons", menuName = "ScrObjects/ShopItem_Weapons")]
public class ScrOb_ShopItem_Weapons : ScrOb_ShopItem
{
    [Header("Weapons properties:")]
    public WeaponSkinType skinType;
    public GameObject skinPref;


    public override void Apply()
    {
        base.Apply();
        Quasatec.SkinManager_Weapon.instance.Switch(skinType);
    }
}
