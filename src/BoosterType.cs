/*
 * In-game boosters. None must be 0: BoosterManager skips the first value of GetValues.
 */
public enum BoosterType
{
    None = 0,

    Armor,
    Health,
    MagnetRange,
    Speed
}
