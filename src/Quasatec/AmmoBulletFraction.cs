/*
 * Ammo variant for fraction bullets. It differs from the base only in the fixed string its
 * overridden key method returns.
 */
namespace Quasatec {

    public class AmmoBulletFraction : Ammo {

        public AmmoBulletFraction(Bullet _bullet) : base(_bullet) { }

        protected override string GetPrefKey() {
            return "AMMO_BULLET_FRACTION";
        }
        
    }

}
