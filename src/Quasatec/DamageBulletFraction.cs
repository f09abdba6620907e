/*
 * Damage uses the same formula as electric damage. Secondary damage, used for spawned small
 * bullets, is half of it rounded with Mathf.RoundToInt; for example, 40 gives 20.
 */
using UnityEngine;

namespace Quasatec {

    public class DamageBulletFraction : Damage {

        public override int GetDamage(Ammo ammo) {
            return defValue + 5 * ammo.GetAmmoNormalizedCount() + 20 * Mathf.Max(ammo.GetRank(), 0);
        }

        public override int GetSecondaryDamage(Ammo ammo) {
            return Mathf.RoundToInt(GetDamage(ammo) * .5f);
        }
        
    }

}
