/*
 * Drop chances for one level setting. Initialize stores the owning properties asset for prefab
 * lookups and resets each chance; SpawnCollectableAmmo then rolls randomly picked chances to place
 * pickups.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Quasatec {

    [System.Serializable]
    public class CollectableAmmoSettingProperties {

        public LevelSetting levelSetting;
        public CollectableAmmoChance[] bulletChances;

        private CollectableAmmoProperties ammoProperties;

        public void Initialize(CollectableAmmoProperties _ammoProperties) {
            ammoProperties = _ammoProperties;
            foreach (CollectableAmmoChance chance in bulletChances) {
                chance.Initialize();
            }
        }

        /// <summary>
        /// Each chance is tried at most once per call, in random order. A success spawns its prefab
        /// and resets that chance, and the entry is removed either way. With three chances and a
        /// count of 2, the loop stops after two successes or after all three are tried, so fewer
        /// than count pickups may appear.
        /// </summary>
        public void SpawnCollectableAmmo(Vector3 position, int count) {
            int spawnedCount = 0;

            List<CollectableAmmoChance> chances = new List<CollectableAmmoChance>(bulletChances);
            if (chances.Count > 0) {
                while (spawnedCount < count) {
                    int rnd = Random.Range(0, chances.Count);
                    CollectableAmmoChance chance = chances[rnd];

                    if (chance.Do()) {
                        CollectableAmmo ammoPref = ammoProperties.GetAmmoPref(chance.bulletType);
                        // Object is qualified here because this plain class does not inherit
                        // Instantiate from UnityEngine.Object.
                        CollectableAmmo ammo = Object.Instantiate(ammoPref);
                        ammo.transform.position = position;
                        spawnedCount++;
                    }
                    chances.Remove(chance);
                    if (chances.Count == 0) {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Picks count distinct entries without repeats, so count must not exceed
        /// bulletChances.Length.
        /// </summary>
        private CollectableAmmoChance[] GetRandomChances(int count) {

            List<CollectableAmmoChance> list = new List<CollectableAmmoChance>(bulletChances);
            List<CollectableAmmoChance> result = new List<CollectableAmmoChance>();

            for (int i = 0; i < count; i++) {
                int rnd = Random.Range(0, list.Count);
                result.Add(list[rnd]);
                list.RemoveAt(rnd);
            }

            return result.ToArray();
        }

        public void NextRoom() {
            foreach (CollectableAmmoChance chance in bulletChances) {
                chance.NextStep();
            }
        }

        public void Reset() {
            // The null guard lets Reset run on a set whose array was never assigned.
            if (bulletChances != null) {
                foreach (CollectableAmmoChance bulletChance in bulletChances) {
                    bulletChance.Reset();
                }
            }
        }
        
    }

}
