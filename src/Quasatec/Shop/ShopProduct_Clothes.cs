/*
 * Shop product for a character skin with a clothes booster, applied as soon as a purchase succeeds
 * by switching the character skin and the booster. It counts as owned when it was bought, or when
 * freeInProVersion is set and the game runs as the pro version.
 */
using UnityEngine;
using ZenroTia;

namespace Quasatec.Shop
{
    [CreateAssetMenu(fileName = "ProductClothes", menuName = "Shop/Clothes")]
    public class ShopProduct_Clothes : ShopProduct
    {
        [Header("Clothes properties:")]
        public CharacterSkinType skinType;
        public ClothesBoosterType boostType;

        public bool freeInProVersion;

        protected override void PurchaseSuccess()
        {
            base.PurchaseSuccess();
            Apply();
        }

        public override void Apply()
        {
            SkinManager_Character.instance.Switch(skinType);
            BoosterManager.instance.ApplyClothesBooster(boostType);
        }

        protected override bool IsPurchased()
        {
            return base.IsPurchased() || (freeInProVersion && GameManager.isProVersion);
        }
    }
}
