/*
 * Fills this object's mesh with a thick-walled ring segment made of four vertex blocks: a ring at
 * z = 0, a ring at z = length, an outer wall and an inner wall. Each block is a sequence of pairs,
 * one pair per step around the circle. Normals and UVs are written block by block in the same
 * order, and the triangles join neighbouring pairs within each block. The tunnel's spline only
 * feeds the debug lines; every vertex is in local space.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]

public class Tube : MonoBehaviour
{
    [ContextMenu("Generate")]
    public void generate()
    {
        generate(GetComponentInParent<Tunnel>());
    }

    public void generate(Tunnel tunnel)
    {
        var mesh = gameObject.GetComponent<MeshFilter>().mesh;
        mesh.Clear();

        // Ring radius 0.5 with wall thickness 0.15 gives an inner radius of 0.425 and an outer
        // radius of 0.575.
        float length = 1.0f;
        int circleVerts = 24;
        float r1 = 0.5f;
        float t1 = 0.15f;
        float r2 = 0.5f;
        float t2 = 0.15f;

        // 24 steps plus one closing step that repeats angle 0 gives 25 pairs, which is 50 vertices
        // per block.
        int numVertsInCurves = circleVerts * 2 + 2;

        int numVertsInConnector = circleVerts * 2 + 2;

        // The cast applies before the multiplication, so a door distance of 7.8 gives 7 * 4 = 28;
        // doors under one unit apart still get one subdivision.
        int subdivs = Mathf.Max(1, (int)(tunnel.pos2.position - tunnel.pos1.position).magnitude * 4);

        // The array holds 200 * subdivs vertices, for example 5600 for 28 subdivisions.
        var verts = new Vector3[(numVertsInCurves * 2 + numVertsInConnector * 2) * subdivs];

        // count is never reset between passes of the outer loop, so each block below stops at its
        // cumulative bound rather than per pass.
        int count = 0;

        float angle = 360.0f * Mathf.Deg2Rad;

        var pos = tunnel.pos1.position;

        for (int i = 0; i <= subdivs; i++)
        {
            Vector3 point = tunnel.spline.GetPoint((float)i / subdivs);

            Vector3 diff = point - pos;

            Debug.DrawLine(pos, point, Color.white, 100);

            // Used only to draw the blue debug marker at each sample.
            Vector3 tangent = new Vector3(-diff.normalized.z, 0, diff.normalized.x);

            Debug.DrawLine(point, point + tangent * 0.2f, Color.blue, 100);

            /// First circle X - c
            int side = 0;
            // The near ring is written only in the first pass; each pair is an inner vertex
            // followed by an outer vertex.
            while (count < numVertsInCurves && i == 0)
            {
                // After 24 steps side returns to 0, so the closing pair repeats angle 0.
                side = (side == circleVerts) ? 0 : side;
                float circumferenceProgressPerStep = (float)(side++) / circleVerts;
                float currAngle = circumferenceProgressPerStep * angle;

                float c = Mathf.Cos(currAngle);
                float s = Mathf.Sin(currAngle);


                verts[count] = new Vector3(c * (r1 - t1 * 0.5f), s * (r1 - t1 * 0.5f), 0);
                verts[count + 1] = new Vector3(c * (r1 + t1 * 0.5f), s * (r1 + t1 * 0.5f), 0);
                Debug.DrawLine(transform.position, verts[count], Color.blue, 100);
                Debug.DrawLine(transform.position, verts[count + 1], Color.cyan, 100);

                count += 2;
                Debug.DrawLine(pos, point, Color.red, 100);
            }

            /// Second Circle _ C
            side = 0;
            // Far ring at z = length, with the same inner/outer pair order.
            while (count < numVertsInCurves * 2)
            {
                side = (side == circleVerts) ? 0 : side;
                float circumferenceProgressPerStep = (float)(side++) / circleVerts;
                float currAngle = circumferenceProgressPerStep * angle;
                float cos = Mathf.Cos(currAngle);
                float sin = Mathf.Sin(currAngle);

                verts[count] = new Vector3(cos * (r2 - t2 * 0.5f), sin * (r2 - t2 * 0.5f), length);
                verts[count + 1] = new Vector3(cos * (r2 + t2 * 0.5f), sin * (r2 + t2 * 0.5f), length);

                count += 2;
            }

            /// Connections 
            side = 0;
            // Outer wall pairs join the outer radius at the far end with the outer radius at the
            // near end.
            while (count < numVertsInCurves * 2 + numVertsInConnector)
            {
                side = (side == circleVerts) ? 0 : side;
                float circumferenceProgressPerStep = (float)(side++) / circleVerts;
                float currAngle = circumferenceProgressPerStep * angle;
                float cos = Mathf.Cos(currAngle);
                float sin = Mathf.Sin(currAngle);

                verts[count] = new Vector3(cos * (r2 + t2 * 0.5f), sin * (r2 + t2 * 0.5f), length);
                verts[count + 1] = new Vector3(cos * (r1 + t1 * 0.5f), sin * (r1 + t1 * 0.5f), 0);


                count += 2;
            }

            /// Last Circle _ X
            side = 0;
            // Inner wall pairs, written until the array is full; angles keep cycling every 24
            // steps.
            while (count < verts.Length)
            {
                side = (side == circleVerts) ? 0 : side;
                float circumferenceProgressPerStep = (float)(side++) / circleVerts;
                float currAngle = circumferenceProgressPerStep * angle;
                float cos = Mathf.Cos(currAngle);
                float sin = Mathf.Sin(currAngle);

                verts[count] = new Vector3(cos * (r2 - t2 * 0.5f), sin * (r2 - t2 * 0.5f), length);
                verts[count + 1] = new Vector3(cos * (r1 - t1 * 0.5f), sin * (r1 - t1 * 0.5f), 0);
                count += 2;
            }
            pos = point;
        }

        /// Normals
        Vector3[] normals = new Vector3[verts.Length];
        count = 0;
        while (count < numVertsInCurves)
        {
            normals[count++] = Vector3.back;
        }
        while (count < numVertsInCurves * 2)
        {
            normals[count++] = Vector3.forward;
        }

        int vertexAmount = numVertsInCurves * 2 + numVertsInConnector;
        int side2 = 0;
        while (count < vertexAmount)
        {
            side2 = (side2 == circleVerts) ? 0 : side2;
            float progressPerStep = (float)(side2++) / circleVerts;
            float a = progressPerStep * angle;
            normals[count] = new Vector3(Mathf.Cos(a), Mathf.Sin(a), 0);
            normals[count + 1] = normals[count];
            count += 2;
        }

        side2 = 0;
        while (count < verts.Length)
        {
            side2 = (side2 == circleVerts) ? 0 : side2;
            float progressPerStep = (float)(side2++) / circleVerts;
            float a = progressPerStep * angle;
            // Inner wall normals are the negated outer wall normals.
            normals[count] = -new Vector3(Mathf.Cos(a), Mathf.Sin(a), 0);
            normals[count + 1] = normals[count];
            count += 2;
        }

        /// UV Mapping
        Vector2[] uv = new Vector2[verts.Length];
        count = 0;
        int counter = 0;
        while (count < numVertsInCurves)
        {
            float v = (float)(counter++) / circleVerts;
            uv[count++] = new Vector2(0, v);
            uv[count++] = new Vector2(1, v);
        }

        counter = 0;
        while (count < numVertsInCurves * 2)
        {
            float v = (float)(counter++) / circleVerts;
            uv[count++] = new Vector2(0, v);
            uv[count++] = new Vector2(1, v);
        }

        counter = 0;
        while (count < numVertsInCurves * 2 + numVertsInConnector)
        {
            float v = (float)(counter++) / circleVerts;
            uv[count++] = new Vector2(v, 0);
            uv[count++] = new Vector2(v, 1);
        }


        counter = 0;
        while (count < verts.Length)
        {
            float v = (float)(counter++) / circleVerts;
            uv[count++] = new Vector2(v, 0);
            uv[count++] = new Vector2(v, 1);
        }

        /// Final connection

        int[] triangles = new int[circleVerts * 4 * 2 * 3];
        int triangleCount = 0;

        int counter2 = 0;

        /// Cap 1
        for (; counter2 < circleVerts; counter2++)
        {
            // Band k (0 to 3) offsets its indices by 2k, which skips the closing pair of each
            // earlier 50-vertex block. Band 2 begins at 24 * 2 + 2 = 50, band 3 at 48 * 2 + 4 =
            // 100 and band 4 at 72 * 2 + 6 = 150.
            int first = (counter2 * 2);
            int second = counter2 * 2 + 2;

            triangles[triangleCount++] = second + 1;
            triangles[triangleCount++] = second;
            triangles[triangleCount++] = first;

            triangles[triangleCount++] = first + 1;
            triangles[triangleCount++] = second + 1;
            triangles[triangleCount++] = first;
        }

        for (; counter2 < circleVerts * 2; counter2++)
        {
            int first = (counter2 * 2) + 2;
            int second = (counter2 * 2) + 4;

            // The middle two bands use the opposite winding to the first and last bands.
            triangles[triangleCount++] = first;
            triangles[triangleCount++] = second;
            triangles[triangleCount++] = second + 1;

            triangles[triangleCount++] = first;
            triangles[triangleCount++] = second + 1;
            triangles[triangleCount++] = first + 1;
        }

        for (; counter2 < circleVerts * 3; counter2++)
        {
            int first = (counter2 * 2) + 4;
            int second = (counter2 * 2) + 6;
            triangles[triangleCount++] = first;
            triangles[triangleCount++] = second;
            triangles[triangleCount++] = second + 1;

            triangles[triangleCount++] = first;
            triangles[triangleCount++] = second + 1;
            triangles[triangleCount++] = first + 1;
        }

        for (; counter2 < circleVerts * 4; counter2++)
        {
            int first = (counter2 * 2) + 6;
            int second = (counter2 * 2) + 8;

            triangles[triangleCount++] = second + 1;
            triangles[triangleCount++] = second;
            triangles[triangleCount++] = first;

            triangles[triangleCount++] = first + 1;
            triangles[triangleCount++] = second + 1;
            triangles[triangleCount++] = first;
        }

        // Vertices are assigned before triangles because Unity rejects triangle indices beyond the
        // current vertex count.
        mesh.vertices = verts;
        mesh.normals = normals;
        mesh.uv = uv;
        mesh.triangles = triangles;

        mesh.RecalculateBounds();
    }
}
