/*
 * Picks the Damage subclass for a bullet by its type: Fraction, Electric and Carbon get their own
 * classes, and any other type falls through to DamageBulletBase. Each call creates a new instance.
 */
using UnityEngine;

namespace Quasatec {
    public static class DamageFactory {
        public static Damage GetDamageClass (Bullet bullet) {
            switch (bullet.type) {
                case BulletType.Fraction: return new DamageBulletFraction();
                case BulletType.Electric: return new DamageBulletElectric();
                case BulletType.Carbon:   return new DamageBulletCarbon();
            }

            return new DamageBulletBase();
        }
    }
}
