/*
 * Evaluates quadratic and cubic Bezier curves and their first derivatives at a parameter t. The
 * cubic forms clamp t to 0..1 first.
 */
using UnityEngine;

public static class Bezier
{
    public static Vector3 GetPoint( Vector3 p0, Vector3 p1, Vector3 p2, float t )
    {
        // Nested Lerps give the quadratic point. Unity's Vector3.Lerp clamps t, so t=0 returns p0
        // and t=1 returns p2.
        return Vector3.Lerp( Vector3.Lerp(p0, p1, t), Vector3.Lerp(p1, p2, t), t );
    }

    public static Vector3 GetFirstDerivative( Vector3 p0, Vector3 p1, Vector3 p2, float t )
    {
        // t is not clamped here, so values outside 0..1 extrapolate the tangent. t=0 gives
        // 2(p1-p0).
        return 2f * (1f - t) * (p1 - p0) + 2f * t * (p2 - p1);
    }

    public static Vector3 GetPoint( Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t )
    {
        // Clamping keeps the point on the segment: t=1.5 returns p3.
        t = Mathf.Clamp01( t );
        float oneMinusT = 1f - t;
        return
            oneMinusT * oneMinusT * oneMinusT * p0 +
            3f * oneMinusT * oneMinusT * t * p1 +
            3f * oneMinusT * t * t * p2 +
            t * t * t * p3;
    }

    public static Vector3 GetFirstDerivative ( Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t )
    {
        t = Mathf.Clamp01(t);
        float oneMinusT = 1f - t;
        // The result is a velocity, not a unit direction. Its length varies along the curve, and
        // t=0 gives 3(p1-p0).
        return
            3f * oneMinusT * oneMinusT * (p1 - p0) +
            6f * oneMinusT * t * (p2 - p1) +
            3f * t * t * (p3 - p2);
    }
} 
