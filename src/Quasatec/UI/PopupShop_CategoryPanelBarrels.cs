/*
 * Lists every Weapon-category product as a PopupShop_ItemWeapon row and marks the row whose skin
 * type matches the currently equipped weapon skin. While shown, the panel listens to the static
 * OnWeaponBought event, which rows raise after applying a weapon, whether it was just bought or
 * already owned. On that event the whole list is rebuilt, so the equipped marker and the Buy/Equip
 * buttons reflect the new state.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenroTia;
using Quasatec.Shop;

namespace Quasatec.UI{
    public class PopupShop_CategoryPanelBarrels : PopupShop_CategoryPanel
    {
        [Space(6)]
        public PopupShop_ItemWeapon itemWeaponPref;

        public override void Show()
        {
            base.Show();
            UpdateInfo();
            // Removing before adding keeps at most one subscription when Show is called more than
            // once; removing a handler that is not subscribed does nothing.
            PopupShop_ItemWeapon.OnWeaponBought -= ItemWeapon_OnWeaponBought;
            PopupShop_ItemWeapon.OnWeaponBought += ItemWeapon_OnWeaponBought;
        }

        /// <summary>
        /// The product argument is ignored; every row is rebuilt from the shop data.
        /// </summary>
        private void ItemWeapon_OnWeaponBought(ShopProduct_Weapons productWeapon)
        {
            UpdateInfo();
        }

        public override void Hide()
        {
            PopupShop_ItemWeapon.OnWeaponBought -= ItemWeapon_OnWeaponBought;
            base.Hide();
        }

        // The shop closes (and the scene unloads) without Hide: the panel stops listening there too.
        void OnDisable()
        {
            PopupShop_ItemWeapon.OnWeaponBought -= ItemWeapon_OnWeaponBought;
        }

        void UpdateInfo()
        {
            Clean();

            ShopProduct[] weaponProducts = ZenroTia.ShopBase.instance.GetProductsOfCategory(ProductCategory.Weapon);

            if (weaponProducts.Length > 0)
            {

                foreach (ShopProduct product in weaponProducts) {
                    // This explicit cast throws InvalidCastException if a Weapon-category product
                    // is not a ShopProduct_Weapons.
                    ShopProduct_Weapons productWeapon = (ShopProduct_Weapons)product;
                    CreateWeaponItem(productWeapon);
                }

            }
            else
            {
                CreateEmptyPlain();
            }
        
        }

        void CreateWeaponItem(ShopProduct_Weapons product)
        {
            PopupShop_ItemWeapon itemScript = Instantiate(itemWeaponPref, itemsContainer);

            // A row counts as equipped only when its product's skinType equals
            // SkinManager_Weapon's current weapon skin type.
            bool equiped = SkinManager_Weapon.instance.currentWeaponSkinType == product.skinType;

            itemScript.Setup(product, equiped);
        }


    }
}
