/*
 * Level themes. Setting picks one by a random index, so the values run from 0 without gaps.
 */
public enum LevelSetting
{
    laboratory = 0,
    library,
    sewerage,
    cyber
}
