/*
 * Looks of the MegaBro boss, one per skin reactor of MegaBroSkinController. Base is 0.
 */
public enum MegaBroSkin
{
    Base = 0,

    Invisible,
    Heal,
    Shaman,
    Explosive
}
