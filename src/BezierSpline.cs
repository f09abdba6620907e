/*
 * A chain of cubic Bezier curves with control points in local space (point 0, then handle, handle,
 * end per curve) and a mode per end point; points and directions are returned in world space.
 */
using System;
using UnityEngine;

public class BezierSpline : MonoBehaviour
{
    [SerializeField]
    private Vector3[] points = { new Vector3(1f, 0f, 0f), new Vector3(2f, 0f, 0f), new Vector3(3f, 0f, 0f), new Vector3(4f, 0f, 0f) };

    [SerializeField]
    private BezierControlPointMode[] modes = { BezierControlPointMode.Free, BezierControlPointMode.Free };

    [SerializeField]
    private bool loop;

    public int ControlPointCount
    {
        get { return points.Length; }
    }

    public int CurveCount
    {
        get { return (points.Length - 1) / 3; }
    }

    /// <summary>
    /// Turning the loop on gives the last end point the first one's mode and place.
    /// </summary>
    public bool Loop
    {
        get { return loop; }
        set
        {
            loop = value;
            if (value)
            {
                modes[modes.Length - 1] = modes[0];
                SetControlPoint(0, points[0]);
            }
        }
    }

    public Vector3 GetPoint(float t)
    {
        int i = GetCurveStart(ref t);
        return transform.TransformPoint(Bezier.GetPoint(points[i], points[i + 1], points[i + 2], points[i + 3], t));
    }

    public Vector3 GetVelocity(float t)
    {
        int i = GetCurveStart(ref t);
        // The derivative is a vector, so the origin is taken off after the transform.
        return transform.TransformPoint(Bezier.GetFirstDerivative(points[i], points[i + 1], points[i + 2], points[i + 3], t)) - transform.position;
    }

    public Vector3 GetDirection(float t)
    {
        return GetVelocity(t).normalized;
    }

    /// <summary>
    /// Maps t over the whole spline (0..1) to the first point index of its curve and t inside
    /// that curve. With 3 curves, t = 0.5 is curve 1 (index 3) at 0.5.
    /// </summary>
    private int GetCurveStart(ref float t)
    {
        if (t >= 1f)
        {
            t = 1f;
            return points.Length - 4;
        }

        t = Mathf.Clamp01(t) * CurveCount;
        int curve = (int)t;
        t -= curve;
        return curve * 3;
    }

    /// <summary>
    /// Moving an end point carries its handles along; on a loop the first and last end points
    /// move together.
    /// </summary>
    public void SetControlPoint(int index, Vector3 point)
    {
        if (index % 3 == 0)
        {
            Vector3 delta = point - points[index];
            int last = points.Length - 1;

            if (loop && (index == 0 || index == last))
            {
                points[1] += delta;
                points[last - 1] += delta;
                points[0] = point;
                points[last] = point;
            }
            else
            {
                if (index > 0)
                    points[index - 1] += delta;
                if (index < last)
                    points[index + 1] += delta;
            }
        }

        points[index] = point;
        EnforceMode(index);
    }

    public void SetControlPointMode(int index, BezierControlPointMode mode)
    {
        int modeIndex = (index + 1) / 3;
        modes[modeIndex] = mode;

        if (loop)
        {
            if (modeIndex == 0)
                modes[modes.Length - 1] = mode;
            else if (modeIndex == modes.Length - 1)
                modes[0] = mode;
        }

        EnforceMode(index);
    }

    /// <summary>
    /// Keeps the handles around the end point next to index in line with its mode: the handle
    /// that was just moved (or the one before, when the end point itself moved) stays, and the
    /// other one is mirrored through the end point.
    /// </summary>
    private void EnforceMode(int index)
    {
        int modeIndex = (index + 1) / 3;
        if (modes[modeIndex] == BezierControlPointMode.Free)
            return;

        // Open ends have a single handle, so there is nothing to keep in line.
        if (!loop && (modeIndex == 0 || modeIndex == modes.Length - 1))
            return;

        int middle = modeIndex * 3;
        int before = middle - 1 < 0 ? points.Length - 2 : middle - 1;
        int after = middle + 1 >= points.Length ? 1 : middle + 1;

        int fixedIndex = index <= middle ? before : after;
        int enforcedIndex = index <= middle ? after : before;

        Vector3 middlePoint = points[middle];
        points[enforcedIndex] = middlePoint + (middlePoint - points[fixedIndex]);
    }

    /// <summary>
    /// Appends one curve that goes on in a straight line along x, 1 unit per point, and takes the
    /// mode of the end point it starts from.
    /// </summary>
    public void AddCurve()
    {
        Vector3 point = points[points.Length - 1];
        Array.Resize(ref points, points.Length + 3);
        for (int i = points.Length - 3; i < points.Length; i++)
        {
            point.x += 1f;
            points[i] = point;
        }

        Array.Resize(ref modes, modes.Length + 1);
        modes[modes.Length - 1] = modes[modes.Length - 2];
        EnforceMode(points.Length - 4);

        if (loop)
        {
            points[points.Length - 1] = points[0];
            modes[modes.Length - 1] = modes[0];
            EnforceMode(0);
        }
    }
}
