/*
 * Bullet kinds. Base must stay 0 (BulletManager saves default(BulletType) as the base bullet) and
 * the eight real kinds come first (ChangeBulletTest cycles 0..7); NoBody means "no bullet".
 */
public enum BulletType
{
    Base = 0,

    Electric,
    Fraction,
    Carbon,
    Poision,
    Fire,
    Explosive,
    Grenade,

    NoBody
}
