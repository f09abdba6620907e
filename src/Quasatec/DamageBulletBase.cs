/*
 * Damage is the default value plus 5 per normalized ammo unit, plus the rank floored at zero.
 */
using UnityEngine;

namespace Quasatec {

    public class DamageBulletBase : Damage {
        
        public override int GetDamage(Ammo ammo) {
            return defValue + 5 * ammo.GetAmmoNormalizedCount() + Mathf.Max(ammo.GetRank(), 0);
        }

    }

}
