/*
 * Wraps a bullet in the Ammo subclass that matches its type. A type without its own case gets the
 * plain Ammo base class.
 */
namespace Quasatec {

    public static class AmmoFactory {

        public static Ammo GetAmmoClass(Bullet bullet) {
            switch (bullet.type) {
                case BulletType.Base:
                    return new AmmoBulletBase(bullet);
                case BulletType.Electric:
                    return new AmmoBulletElectric(bullet);
                case BulletType.Carbon:
                    return new AmmoBulletCarbon(bullet);
                case BulletType.Fraction:
                    return new AmmoBulletFraction(bullet);
                default:
                    // Types other than the four listed, such as a newly added BulletType, get base
                    // Ammo behaviour instead of an error.
                    return new Ammo(bullet);
            }
        }

    }

}
