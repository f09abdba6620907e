/*
 * Tracks each bullet's ammo in PlayerPrefs as two counters: total ammo owned and ammo used. The
 * rank comes from the used count through the bullet's AmmoProperties. Each subclass only supplies
 * a fixed key, and the used counter is stored under that key plus _USED. Every change is written
 * straight back, and the base class cannot be built on its own, because its key lookup throws
 * during the constructor's Load.
 */
using UnityEngine;

namespace Quasatec
{
	public class Ammo
    {
        public const int MAX_AMMO_COUNT = 20;

        protected AmmoProperties properties;

        public int count { get; private set; }
        public int usedCount { get; private set; }
        public int notUsedCount { get { return count - usedCount; } }
 
        protected string prefKey { get { return GetPrefKey(); } }
        protected string prefKeyUsed { get { return GetPrefKey() + "_USED"; } }

        /// <summary>
        /// properties must be set before Load runs. The virtual GetPrefKey runs the subclass
        /// override even when called from this constructor.
        /// </summary>
        public Ammo(Bullet bullet) {
            properties = bullet.ammoProperties;

            Load();
        }

        protected void Load() {
            count = Loader.LoadInteger(prefKey, 0);
            usedCount = Loader.LoadInteger(prefKeyUsed, 0);
        }

        public void Add(int ammoCount)
        {
            // Zero or negative amounts are ignored.
            if (ammoCount > 0) {
                count += ammoCount;

                Save();
            }
        }

        protected void Save()
        {
            PlayerPrefs.SetInt(prefKey, count);
            PlayerPrefs.SetInt(prefKeyUsed, usedCount);
        }

        public void Remove(int ammoCount) {
            if(ammoCount > 0) {
                // count is floored at 0, so 3 minus 5 gives 0; usedCount is not changed.
                count = Mathf.Max(0, count - ammoCount);

                Save();
                Load();
            }
        }

        public int GetRank() {
            return properties.GetRank(usedCount);
        }

        public int GetRangsCount()
        {
            return properties.GetRangsCount();
        }

        #region PROTECTED_ABSTRACT_FUNCTIONS
        protected virtual string GetPrefKey()
        {
            throw new System.Exception("Can not get pref key without bullet type");
        }
        #endregion

        #region RESET
        public void Clean()
        {
            // Only the stored keys are deleted; the counters in memory keep their values until a
            // new instance loads.
            PlayerPrefs.DeleteKey(prefKey);
            PlayerPrefs.DeleteKey(prefKeyUsed);
        } 
        #endregion

        #region USE_AMMO
        /// <summary>
        /// Uses one round, and throws once usedCount has caught up with count.
        /// </summary>
        public void UseAmmo() {
            if (count > usedCount) {
                usedCount++;
                Save();
            } else {
                throw new System.Exception("There is no ammo left");
            }
        }

        public void UseAmmo(int countToAdd) {
            if (count > usedCount) {
                // Amounts out of range are skipped without error: with count 10 and usedCount 7, a
                // request for 3 is taken but a request for 4 is ignored.
                if (countToAdd > 0 && countToAdd <= count - usedCount) {
                    usedCount += countToAdd;
                    Save();
                }
            }
        }

        public ShopProductAmmo GetProductAmmo_x2()
        {
            return properties.productAmmo_x2;
        }

        public ShopProductAmmo GetProductAmmo_x5()
        {
            return properties.productAmmo_x5;
        }
        #endregion

        #region ACHIEVMENTS
        public int GetAmmoCountForFirstRank()
        {
            return properties.GetAmmoCountForFirstRank();
        }
        
        public int GetAmmoNormalizedCount() {
            // Leaves out the first five used rounds, so 12 used gives 7 and 3 used gives 0.
            return Mathf.Max((usedCount - 5), 0);
        }
        #endregion
    }

    public class AmmoBulletBase : Ammo
    {
        public AmmoBulletBase(Bullet _bullet) : base(_bullet) { }

        protected override string GetPrefKey()
        {
            return "AMMO_BULLET_BASE";
        }
    }

    public class AmmoBulletCarbon : Ammo
    {
        public AmmoBulletCarbon(Bullet _bullet) : base(_bullet) { }

        protected override string GetPrefKey()
        {
            return "AMMO_BULLET_CARBON";
        }
    }

    public class AmmoBulletElectric : Ammo
    {
        public AmmoBulletElectric(Bullet _bullet) : base(_bullet) { }

        protected override string GetPrefKey()
        {
            return "AMMO_BULLET_ELECTRIC";
        }
    } 
}
