/*
 * What SplineWalker does at the end of the spline: stop, wrap to the start, or go back and forth.
 */
public enum SplineWalkerMode
{
    Once = 0,
    Loop,
    PingPong
}
