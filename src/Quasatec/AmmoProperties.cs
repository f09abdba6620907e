/*
 * Serializable ammo configuration: two ammo shop products and an ordered rank table whose
 * thresholds turn an ammo count into a rank index.
 */
using System;

namespace Quasatec {

    [Serializable]
    public class AmmoProperties {

        public ShopProductAmmo productAmmo_x2;
        public ShopProductAmmo productAmmo_x5;
        public Rank[] ranks;

        /// <summary>
        /// Returns the index of the highest rank whose threshold the count reaches, which relies on
        /// thresholds being ascending. With thresholds 10, 30 and 60, a count of 25 stops at i=1
        /// and gives 0, 5 gives -1, and 100 passes every rank and gives 2.
        /// </summary>
        public int GetRank(int count) {
            for (int i = 0; i < ranks.Length; i++) {
                if (count < ranks[i].ammoCountForAbility) {
                    return i -1;
                }
            }
            return ranks.Length - 1;
        }

        public int GetRangsCount() {
            if (ranks != null) {
                return ranks.Length;
            }
            else {
                return 0;
            }
        }

        public int GetAmmoCountForFirstRank() {
            if (ranks.Length > 0) {
                return ranks[0].ammoCountForAbility;
            }
            else {
                throw new Exception("There is no ranks setted");
            }
        }

    }

}
