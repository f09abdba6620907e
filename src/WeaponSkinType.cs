/*
 * Weapon skins, saved by name. DefaultDoubleBarrel is 0, the skin a fresh field means; NoBody
 * means "no weapon".
 */
public enum WeaponSkinType
{
    DefaultDoubleBarrel = 0,

    Crone,
    GoldenRush,
    LadiesMan,
    Bazooka,

    NoBody
}
