/*
 * Restores the weapon skin from PlayerPrefs shortly after the component is enabled, falls back to
 * DefaultDoubleBarrel when the saved skin is neither purchased nor rented, and sends every change
 * through Switch. Switch sets the shared current skin, swaps the gun sprite, applies the matching
 * product's boosters, saves the enum name and raises the static event, in that order.
 */
using UnityEngine;
using System.Collections;
using Quasatec.Shop;

namespace Quasatec
{
    using Shop;

    public class SkinManager_Weapon : MonoBehaviour
    {
        public delegate void WeaponChanged(WeaponSkinType newSkinType);
        /// <summary>
        /// Static, so subscribers hear about changes from whichever instance calls Switch.
        /// </summary>
        public static event WeaponChanged OnWeaponChanged;

        public static SkinManager_Weapon instance;
        public SpriteRenderer gunSpriteRender;

        [Space(6)]
        public Sprite defaultSprite;
        public Sprite croneSprite;
        public Sprite goldenRushSprite;
        public Sprite ladiesManSprite;
        public Sprite bazookaSprite;

        [HideInInspector] public WeaponSkinType currentWeaponSkinType;

        /// <summary>
        /// Holds the enum member name as a string, which Load parses back.
        /// </summary>
        private string prefsKey = "WEAPON_SKIN";

        #region Initialize

        void Awake()
        {
            // Only the older component is destroyed, not its GameObject, so instance always points
            // at the most recently awakened one.
            if (instance != null) Destroy(instance);
            instance = this;
        }

        private void Save()
        {
            PlayerPrefs.SetString(prefsKey, currentWeaponSkinType.ToString());
        }

        private void OnEnable()
        {
            StartCoroutine(Load());
        }

        IEnumerator Load()
        {
            // A realtime wait, so the delay still elapses when Time.timeScale is zero.
            yield return new WaitForSecondsRealtime(0.2f);

            if (!PlayerPrefs.HasKey(prefsKey))
            {
                // Seeding the default on first run means GetString below never returns a missing
                // value.
                PlayerPrefs.SetString(prefsKey, WeaponSkinType.DefaultDoubleBarrel.ToString());
            }

            string saveKey = PlayerPrefs.GetString(prefsKey);
            // A stored string that is not a member name makes Parse throw, which ends the
            // coroutine before Switch runs.
            WeaponSkinType skinType = (WeaponSkinType)System.Enum.Parse(typeof(WeaponSkinType), saveKey);
            skinType = CheckLegalityOfSkin(skinType); // we need check legality of saving, because we can lost purchased product on opening new version of game
            Switch(skinType);
        }

        WeaponSkinType CheckLegalityOfSkin(WeaponSkinType skinType)
        {
            // While the shop is not initialized, the saved skin is kept unchecked.
            if (skinType != WeaponSkinType.DefaultDoubleBarrel && ZenroTia.ShopBase.isInitialized)
            {
                ZenroTia.ShopProduct[] weaponProducts = ZenroTia.ShopBase.instance.GetProductsOfCategory(ZenroTia.ProductCategory.Weapon);

                ShopProduct_Weapons skinProduct = null;
                foreach (ShopProduct_Weapons product in weaponProducts)
                {
                    if (product.skinType == skinType) skinProduct = product;
                }

                // For example, a saved GoldenRush whose product is not purchased nor rented becomes
                // DefaultDoubleBarrel.
                if (skinProduct == null || (skinProduct.isPurchased == false && !WeaponRentManager.instance.IsRented(skinType))) skinType = WeaponSkinType.DefaultDoubleBarrel;
            }

            return skinType;
        }

        #endregion

        public void Switch(WeaponSkinType type)
        {
            currentWeaponSkinType = type;
            gunSpriteRender.sprite = GetSkinSpriteByType(type);

            ApplyWeaponBooster();

            Save();

            // The event fires last, after the sprite, boosters and saved value are already
            // updated.
            NotifyAboutNewWeaponSkin();
        }

        private Sprite GetSkinSpriteByType(WeaponSkinType weaponSkinType)
        {
            switch (weaponSkinType)
            {
                case WeaponSkinType.Bazooka: return bazookaSprite;
                case WeaponSkinType.Crone: return croneSprite;
                case WeaponSkinType.GoldenRush: return goldenRushSprite;
                case WeaponSkinType.LadiesMan: return ladiesManSprite;

                // Also covers DefaultDoubleBarrel.
                default: return defaultSprite;
            }
        }

        private void ApplyWeaponBooster()
        {
            ZenroTia.ShopProduct[] weaponProducts = ZenroTia.ShopBase.instance.GetProductsOfCategory(ZenroTia.ProductCategory.Weapon);

            ShopProduct_Weapons skinProduct = null;
            foreach (ShopProduct_Weapons product in weaponProducts)
            {
                if (product.skinType == currentWeaponSkinType) skinProduct = product;
            }

            // If no weapon product lists the current skin, no boosters are applied.
            if (skinProduct != null)
            {
                skinProduct.ApplyWeaponBoosters();
            }
        }

        private void NotifyAboutNewWeaponSkin()
        {
            if (OnWeaponChanged != null) OnWeaponChanged(currentWeaponSkinType);
        }
    }
}
