/*
 * States of the MegaBro boss fight, in the same order as MegaBroSkin. Base is 0.
 */
public enum MegaBroStateType
{
    Base = 0,

    Invisible,
    Heal,
    Shaman,
    Explosive
}
