/*
 * Ammo threshold for a rank; the ability becomes available once ammoCount reaches it, so 3 of 3
 * qualifies.
 */
using UnityEngine;

namespace Quasatec {
    [System.Serializable]
    public class Rank {
        public int ammoCountForAbility;

        public bool IsAbilityAvailable (int ammoCount) {
            return (ammoCount >= ammoCountForAbility);
        }
    }
}
