/*
 * A stand that opens the barrels shop popup when activated and shows the current weapon skin's
 * icon, refreshing the icon whenever the weapon changes. It subscribes to weapon changes in Awake
 * and unsubscribes in OnDestroy.
 */
using Quasatec;
using Quasatec.Shop;
using Quasatec.UI;
using ZenroTia;
using UnityEngine;

public class WeaponsStand : ActivatedItem
{
    public SpriteRenderer icon;

    private void Awake()
    {
        SkinManager_Weapon.OnWeaponChanged += UpdateIcon;
    }

    public override void Activate()
    {
        base.Activate();

        UIHome.instance.ShowPopupShop(PopupShopCategory.Barrels);
    }

    private void Start()
    {
        UpdateIcon(SkinManager_Weapon.instance.currentWeaponSkinType);
    }

    private void UpdateIcon(WeaponSkinType skinType)
    {
        var products = ZenroTia.ShopBase.instance.GetProductsOfCategory(ProductCategory.Weapon);
        foreach (ShopProduct_Weapons product in products)
        {
            // The first product whose skin type matches supplies the icon; if none matches, the
            // sprite stays unchanged.
            if(product.skinType == skinType)
            {
                icon.sprite = product.icon;
                return;
            }
        }
    }

    private void OnDestroy()
    {
        SkinManager_Weapon.OnWeaponChanged -= UpdateIcon;
    }
}
