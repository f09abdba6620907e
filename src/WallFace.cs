/*
 * Which way a wall tile faces. none is 0, so a spawner tile left unset turns nothing near it.
 */
public enum WallFace
{
    none = 0,

    back,
    forward,
    left,
    right
}
