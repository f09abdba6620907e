/*
 * Shop product for a weapon skin with a list of stat boosters. A successful purchase applies it,
 * which runs the base apply and switches the weapon skin. ApplyWeaponBoosters is a separate step:
 * it resets the life, magnet range and speed multipliers to 1 and then sets each listed booster.
 * Title and description are localized from the base codes.
 */
using UnityEngine;
using ZenroTia;

namespace Quasatec.Shop
{
    [System.Serializable]
    public class WeaponBooster
    {
        public WeaponBoosterType type;
        public float multiplicator;
    }


    [CreateAssetMenu(fileName = "ProductWeapon", menuName = "Shop/Weapon")]
    public class ShopProduct_Weapons : ShopProduct
    {
        [Header("Weapons properties:")]
        public WeaponSkinType skinType;
        public WeaponBooster[] boosters;

        protected override void PurchaseSuccess()
        {
            base.PurchaseSuccess();
            Apply();
        }

        public override void Apply()
        {
            base.Apply();
            SkinManager_Weapon.instance.Switch(skinType);
        }

        public void ApplyWeaponBoosters()
        {
            ClearBoosters();

            // Each booster overwrites its multiplier, so if a type repeats the later entry wins,
            // and types not listed stay at 1.
            foreach (var booster in boosters) ApplyBooster(booster);
        }

        private void ClearBoosters()
        {
            Boosters.SetBoostLifes(1f);
            Boosters.SetBoostMagnetRange(1f);
            Boosters.SetBoostSpeed(1f);
        }

        void ApplyBooster(WeaponBooster booster)
        {
            switch (booster.type)
            {
                case WeaponBoosterType.MagnetRangeBoost:
                    Boosters.SetBoostMagnetRange(booster.multiplicator);
                    break;
                case WeaponBoosterType.LifeBoost:
                    Boosters.SetBoostLifes(booster.multiplicator);
                    break;
                case WeaponBoosterType.SpeedBoost:
                    Boosters.SetBoostSpeed(booster.multiplicator);
                    break;
            }

            // When a Control instance exists, its lives are reset after every booster, once per
            // array entry.
            if (Control.instance != null)
                Control.ResetLifes();
        }

        public override string GetDescription()
        {
            return LocalizationDictionary.GetWords(descCode);
        }

        public override string GetTitle()
        {
            return LocalizationDictionary.GetWords(titleCode);
        }
    }
}
