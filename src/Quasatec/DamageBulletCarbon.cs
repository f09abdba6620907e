/*
 * Carbon damage is the base formula plus half of it rounded; for example, 20 becomes 30.
 */
using UnityEngine;

namespace Quasatec {

    public class DamageBulletCarbon : Damage {
        
        public override int GetDamage(Ammo ammo) {
            int damage = defValue + 5 * ammo.GetAmmoNormalizedCount() + Mathf.Max(ammo.GetRank(), 0);
            return damage + Mathf.RoundToInt(damage * .5f);
        }

    }

}
