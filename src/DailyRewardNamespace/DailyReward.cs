/*
 * Daily rewards each pick a random shop item the player has not bought yet and rent it for a
 * configured time period. CanReward picks the item, remembers it and returns false when ShopBase
 * reports none left. Apply then rents that remembered item, so CanReward must run first on the
 * same instance.
 */
using System;
using UnityEngine;

namespace DailyRewardNamespace
{
    [Serializable]
    public class DailyReward
    {
        /// <summary>
        /// The base versions grant nothing and never allow a reward; subclasses override both.
        /// </summary>
        public virtual void Apply() { }
        public virtual bool CanReward() { return false; }
    }

    [Serializable]
    public class DailyRewardBullet : DailyReward
    {
        public TimePeriodTime timePeriod;
        /// <summary>
        /// Unity does not serialize this private field, so it holds its value only from a CanReward
        /// call to the Apply that follows it.
        /// </summary>
        private BulletType randomBulletType;

        public override bool CanReward()
        {
            randomBulletType = ShopBase.instance.GetRandomBullet_NotBought();
            return randomBulletType != BulletType.Base;
        }

        public override void Apply()
        {
            BulletRentManager.instance.Rent(randomBulletType, timePeriod);
        }
    }
    [Serializable]
    public class DailyRewardWeapon : DailyReward
    {
        public TimePeriodTime timePeriod;
        private WeaponSkinType randomWeaponType;
        public override bool CanReward()
        {
            randomWeaponType = ShopBase.instance.GetRandomWeapon_NotBought();
            return randomWeaponType != WeaponSkinType.DefaultDoubleBarrel;
        }

        public override void Apply()
        {
            WeaponRentManager.instance.Rent(randomWeaponType, timePeriod);
        }
    }

    [Serializable]
    public class DailyRewardClothes : DailyReward
    {
        public TimePeriodTime timePeriod;
        private CharacterSkinType randomSkinType;

        public override bool CanReward()
        {
            randomSkinType = ShopBase.instance.GetRandomClothes_NotBought();
            return randomSkinType != CharacterSkinType.Default;
        }

        public override void Apply()
        {
            SkinRentManager.instance.Rent(randomSkinType, timePeriod);
        }
    }
}
