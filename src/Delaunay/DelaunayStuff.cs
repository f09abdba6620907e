/*
 * Delaunay triangulation of the rooms' centres on the floor plane (x, z) for the level generator: the
 * state edge flipping reaches (no centre inside a circumcircle), built by Bowyer-Watson insertion.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Delaunay
{
    public static class DelaunayStuff
    {
        private const double epsilon = 1e-9;

        public static List<Triangle> TriangulateByFlippingEdges(List<Room> rooms)
        {
            // Rooms sharing a centre would make flat triangles: only the first of them is triangulated, the others
            // are joined to it by a flat triangle (a, b, b).
            List<Vertex> vertices = new List<Vertex>();
            List<Triangle> sameCentre = new List<Triangle>();
            foreach (Room room in rooms)
            {
                Vertex vertex = new Vertex(room);
                Vertex same = vertices.Find(v => SamePlace(v, vertex));
                if (same == null)
                    vertices.Add(vertex);
                else
                    sameCentre.Add(new Triangle(same, vertex, vertex));
            }

            int n = vertices.Count;
            double[] xs = new double[n + 3];
            double[] zs = new double[n + 3];
            for (int i = 0; i < n; i++)
            {
                xs[i] = vertices[i].position.x;
                zs[i] = vertices[i].position.z;
            }

            List<int[]> triangles = new List<int[]>();
            if (n >= 3)
            {
                AddSuperTriangle(xs, zs, n);
                triangles.Add(new[] { n, n + 1, n + 2 });

                for (int p = 0; p < n; p++)
                    InsertPoint(triangles, xs, zs, p);

                // Triangles touching the super triangle's corners are not part of the result.
                triangles.RemoveAll(t => t[0] >= n || t[1] >= n || t[2] >= n);
            }

            List<Triangle> result = new List<Triangle>();
            foreach (int[] t in triangles)
                result.Add(new Triangle(vertices[t[0]], vertices[t[1]], vertices[t[2]]));

            if (result.Count == 0)
                JoinAlongLine(vertices, result);
            result.AddRange(sameCentre);

            return result;
        }

        private static bool SamePlace(Vertex a, Vertex b)
        {
            return Mathf.Abs(a.position.x - b.position.x) < 1e-4f && Mathf.Abs(a.position.z - b.position.z) < 1e-4f;
        }

        /// <summary>
        /// A counter-clockwise triangle far larger than the points' bounds, its corners stored
        /// at n, n+1, n+2.
        /// </summary>
        private static void AddSuperTriangle(double[] xs, double[] zs, int n)
        {
            double minX = xs[0], maxX = xs[0], minZ = zs[0], maxZ = zs[0];
            for (int i = 1; i < n; i++)
            {
                if (xs[i] < minX) minX = xs[i];
                if (xs[i] > maxX) maxX = xs[i];
                if (zs[i] < minZ) minZ = zs[i];
                if (zs[i] > maxZ) maxZ = zs[i];
            }

            double size = System.Math.Max(System.Math.Max(maxX - minX, maxZ - minZ), 1.0) * 100.0;
            double midX = (minX + maxX) / 2.0;
            double midZ = (minZ + maxZ) / 2.0;

            xs[n] = midX - size; zs[n] = midZ - size;
            xs[n + 1] = midX + size; zs[n + 1] = midZ - size;
            xs[n + 2] = midX; zs[n + 2] = midZ + size;
        }

        /// <summary>
        /// Removes every triangle whose circumcircle holds point p and fills the hole with
        /// triangles from p to the hole's border edges.
        /// </summary>
        private static void InsertPoint(List<int[]> triangles, double[] xs, double[] zs, int p)
        {
            List<int[]> bad = triangles.FindAll(t => InCircumcircle(t, xs, zs, p));
            triangles.RemoveAll(t => bad.Contains(t));

            // An edge of the hole's border belongs to one removed triangle only.
            List<int[]> border = new List<int[]>();
            foreach (int[] t in bad)
            {
                for (int e = 0; e < 3; e++)
                {
                    int a = t[e];
                    int b = t[(e + 1) % 3];
                    bool shared = bad.Exists(o => o != t && HasEdge(o, a, b));
                    if (!shared)
                        border.Add(new[] { a, b });
                }
            }

            // Border edges keep the removed triangles' counter-clockwise order, so (a, b, p) is
            // counter-clockwise too.
            foreach (int[] edge in border)
                triangles.Add(new[] { edge[0], edge[1], p });
        }

        private static bool HasEdge(int[] t, int a, int b)
        {
            for (int e = 0; e < 3; e++)
            {
                int c = t[e];
                int d = t[(e + 1) % 3];
                if ((c == a && d == b) || (c == b && d == a))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// In-circle determinant for a counter-clockwise triangle: positive when p is strictly
        /// inside its circumcircle.
        /// </summary>
        private static bool InCircumcircle(int[] t, double[] xs, double[] zs, int p)
        {
            double ax = xs[t[0]] - xs[p], az = zs[t[0]] - zs[p];
            double bx = xs[t[1]] - xs[p], bz = zs[t[1]] - zs[p];
            double cx = xs[t[2]] - xs[p], cz = zs[t[2]] - zs[p];

            double det = (ax * ax + az * az) * (bx * cz - cx * bz)
                       - (bx * bx + bz * bz) * (ax * cz - cx * az)
                       + (cx * cx + cz * cz) * (ax * bz - bx * az);
            return det > epsilon;
        }

        /// <summary>
        /// Centres that all lie on one line (or just two rooms) have no triangle. Neighbours along
        /// the line are then joined by flat triangles (a, b, b), so each still gives its edge.
        /// </summary>
        private static void JoinAlongLine(List<Vertex> vertices, List<Triangle> result)
        {
            if (vertices.Count < 2)
                return;

            Vector3 start = vertices[0].position;
            Vector3 far = vertices[0].position;
            foreach (Vertex v in vertices)
            {
                if ((v.position - start).sqrMagnitude > (far - start).sqrMagnitude)
                    far = v.position;
            }

            Vector3 line = far - start;
            List<Vertex> sorted = new List<Vertex>(vertices);
            sorted.Sort((a, b) => Vector3.Dot(a.position - start, line).CompareTo(Vector3.Dot(b.position - start, line)));

            for (int i = 0; i + 1 < sorted.Count; i++)
                result.Add(new Triangle(sorted[i], sorted[i + 1], sorted[i + 1]));
        }
    }
}
