/*
 * Build version of the game. Trial is 0, the version a fresh GameManager has.
 */
public enum GameVersion
{
    Trial = 0,
    Pro
}
