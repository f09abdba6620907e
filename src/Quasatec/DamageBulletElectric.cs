/*
 * Same formula as base damage, except each rank above zero adds 20 instead of 1.
 */
using UnityEngine;

namespace Quasatec {

    public class DamageBulletElectric : Damage {

        public override int GetDamage(Ammo ammo) {
            return defValue + 5 * ammo.GetAmmoNormalizedCount() + 20 * Mathf.Max(ammo.GetRank(), 0);
        }

    }

}
