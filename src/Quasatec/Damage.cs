/*
 * Serializable damage value whose primary and secondary getters both return the same fixed amount,
 * whatever ammo is passed; subclasses may override either. The parameterless constructor uses
 * Bullet.BASE_DAMAGE.
 */
using UnityEngine;

namespace Quasatec {
    [System.Serializable]
    public class Damage {
        protected int defValue;

        public Damage (int defaultDamage) {
            defValue = defaultDamage;
        }

        public Damage () {
            defValue = Bullet.BASE_DAMAGE;
        }

        public virtual int GetDamage (Ammo ammo) {
            return defValue;
        }

        public virtual int GetSecondaryDamage (Ammo ammo) {
            return defValue;
        }
    }
}
