/*
 * ScriptableObject holding the collectable pickup prefabs and one chance set per level setting.
 * UpdateProperties picks the active set by LevelSetting and first resets the previously active
 * one. Spawning, resetting, room increments and the bullet-type list all act on the active set, so
 * UpdateProperties must run before them. Initialize must run first as well, so that each set can
 * reach this object for prefab lookups.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Quasatec {

    [CreateAssetMenu(fileName = "CollectableAmmoProperties", menuName = "Properties/CollectableAmmoProperties")]
    public class CollectableAmmoProperties : ScriptableObject {
        
        public CollectableAmmo[] ammoPrefs;

        [Space(6)]
        public CollectableAmmoSettingProperties[] settingsProperties;

        private CollectableAmmoSettingProperties currentSettingProperties;

        public void Initialize() {
            foreach (CollectableAmmoSettingProperties setting in settingsProperties) {
                setting.Initialize(this);
            }
        }

        public void UpdateProperties(LevelSetting newLevelSetting) {
            // The outgoing set is reset so its raised chances do not carry over when it is
            // selected again later.
            if (currentSettingProperties != null) {
                currentSettingProperties.Reset();
            }
            currentSettingProperties = GetPropertiesOfSetting(newLevelSetting);
        }

        private CollectableAmmoSettingProperties GetPropertiesOfSetting(LevelSetting newLevelSetting) {
            foreach (CollectableAmmoSettingProperties setting in settingsProperties) {
                if (setting.levelSetting == newLevelSetting) {
                    return setting;
                }
            }
            // When no set matches, this throws. The old set has already been reset, but
            // currentSettingProperties keeps pointing to it because the assignment never happens.
            throw new System.Exception("Can not find properties of setting: " + newLevelSetting);
        }

        public void SpawnCollectableAmmo(Vector3 position, int count) {
            if (currentSettingProperties != null) {
                currentSettingProperties.SpawnCollectableAmmo(position, count);
            }
            else {
                throw new System.Exception("Current setting properties is NULL");
            }
        }

        public void ForceReset() {
            if (currentSettingProperties != null) {
                currentSettingProperties.Reset();
            }
            else {
                throw new System.Exception("Current setting properties is NULL");
            }
        }

        /// <summary>
        /// Returns the first prefab of a matching type; any later prefab with the same type is
        /// never used.
        /// </summary>
        public CollectableAmmo GetAmmoPref(BulletType bulletType) {
            foreach (CollectableAmmo ammo in ammoPrefs) {
                if (ammo.bulletType == bulletType) {
                    return ammo;
                }
            }
            throw new System.Exception("There is no ammo pref with bulletType: " + bulletType);
        }

        public void IncreaseChancesForTheNextRoom() {
            // Expects UpdateProperties to have chosen an active set.
            currentSettingProperties.NextRoom();
        }

        /// <summary>
        /// Lists the active set's bullet types in array order, including a type more than once if
        /// several chances share it.
        /// </summary>
        public BulletType[] GetSettingBulletsList() {
            List<BulletType> types = new List<BulletType>();
            foreach (CollectableAmmoChance chance in currentSettingProperties.bulletChances) {
                types.Add(chance.bulletType);
            }
            return types.ToArray();
        }
    }

}
