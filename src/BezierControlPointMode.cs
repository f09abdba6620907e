/*
 * How a spline's handles around a control point are kept. Free (0) leaves them alone; Mirrored
 * keeps them symmetric.
 */
public enum BezierControlPointMode
{
    Free = 0,
    Mirrored
}
