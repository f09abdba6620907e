/*
 * Builds a tube mesh along a tunnel's spline, with rings of vertices placed at sampled spline
 * points and closed with a flat cap at each end. Rebuild makes its mesh on the first call and
 * clears it on later ones, then fills four parallel arrays: vertices, UVs, normals and triangle
 * indices. The indices hold the start cap, then the side quads, then the end cap. At the end it
 * inverts all normals and triangle windings, so the surface faces inward. The tangent helper works
 * on any mesh that already has triangles, vertices, UVs and normals.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class ProceduralCylinder : MonoBehaviour {

    private const int DEFAULT_RADIAL_SEGMENTS = 8;
    private const int DEFAULT_HEIGHT_SEGMENTS = 2;
    private const int MIN_RADIAL_SEGMENTS = 3;
    private const int MIN_HEIGHT_SEGMENTS = 1;
    private const float DEFAULT_RADIUS = 1.0f;
    private const float DEFAULT_HEIGHT = 1.0f;
    public int radialSegments = DEFAULT_RADIAL_SEGMENTS;
    public int heightSegments = DEFAULT_HEIGHT_SEGMENTS;
    /// <summary>
    /// Radius and length are private and keep their defaults, so every ring has radius 1; the rows
    /// sit at their spline points, from the tunnel's start to its end.
    /// </summary>
    private float radius = DEFAULT_RADIUS;
    private float length = DEFAULT_HEIGHT;

    private Mesh modelMesh;
    private MeshFilter meshFilter;
    /// <summary>
    /// Both counts are set in Rebuild; there is one more column than radial segments because the
    /// seam vertex is duplicated.
    /// </summary>
    private int numVertexColumns;
    private int numVertexRows;

    /// <summary>
    /// Gives this renderer a new white material using the "Diffuse" shader, replacing whatever
    /// shared material it had.
    /// </summary>
    public void AssignDefaultShader()
    {
        var renderer = gameObject.GetComponent<MeshRenderer>();
        renderer.sharedMaterial = new Material(Shader.Find("Diffuse"));
        renderer.sharedMaterial.color = Color.white;
    }

    [ContextMenu("Rebuild")]
    public void Rebuild()
    {
        Rebuild(GetComponentInParent<Tunnel>());
    }

    public void Rebuild(Tunnel tunnel)
    {
        if (modelMesh == null)
            modelMesh = new Mesh();
        else
            modelMesh.Clear();
        modelMesh.name = "ProceduralCylinderMesh";
        meshFilter = gameObject.GetComponent<MeshFilter>();
        meshFilter.mesh = modelMesh;

        // At least 3 radial segments are needed to enclose an area, which also keeps the cap count
        // (radialSegments - 2) at 1 or more.
        if (radialSegments < MIN_RADIAL_SEGMENTS)
            radialSegments = MIN_RADIAL_SEGMENTS;
        if (heightSegments < MIN_HEIGHT_SEGMENTS)
            heightSegments = MIN_HEIGHT_SEGMENTS;

        numVertexColumns = radialSegments + 1;
        numVertexRows = heightSegments + 1;

        // With radial 8 and height 2 there are 9 columns and 3 rows, so 27 vertices, 32 side
        // triangles, 6 triangles per cap and (32 + 12) * 3 = 132 indices.
        int numVertices = numVertexColumns * numVertexRows;
        int numUVs = numVertices;
        int numSquareFaces = (radialSegments * heightSegments) * 2;
        int numTriangleFaces = radialSegments - 2;
        int numIndices = (numSquareFaces + numTriangleFaces * 2) * 3;

        Vector3[] vertices = new Vector3[numVertices];
        Vector2[] uvs = new Vector2[numUVs];
        Vector3[] normals = new Vector3[numVertices];
        int[] indices = new int[numIndices];

        // now fill in the mesh data
        float deltaRadialAngle = (2.0f * Mathf.PI) / radialSegments;

        float deltaU = 1.0f / radialSegments;
        float deltaV = 1.0f / heightSegments;

        // Each row's direction is measured from the previous sample, so the first row is measured
        // from the tunnel's start transform.
        Vector3 lastPos = tunnel.pos1.position;

        for (int row = 0; row < numVertexRows; row++)
        {
            // The parameter is row / heightSegments, so with 3 rows the samples are taken at 0, 1/2
            // and 1.
            var point = tunnel.spline.GetPoint((float)row / heightSegments);

            Vector3 diff = point - lastPos;

            Debug.DrawLine(lastPos, point, Color.white, 100);

            // This is the travel direction turned 90 degrees in the XZ plane with its height
            // dropped, so rings are only yawed and never pitched.
            Vector3 tangent = new Vector3(diff.normalized.z, 0, -diff.normalized.x);

            Debug.DrawLine(point, point + tangent * 0.34f, Color.blue, 100);

            float dirAngle = Mathf.Atan2(tangent.z, tangent.x) * Mathf.Rad2Deg;

            Quaternion dirRotation = Quaternion.Euler(0, -dirAngle, 0);

            for (int col = 0; col < numVertexColumns; col++)
            {
                float radialAngle = col * deltaRadialAngle;
                // have the last one the same as the first one
                if (col == numVertexColumns - 1)
                    radialAngle = 0.0f;

                // The ring is first laid out in the XY plane around the spline point, then turned
                // about the point by the yaw rotation.
                vertices[row * numVertexColumns + col] = point + new Vector3(radius * Mathf.Cos(radialAngle), radius * Mathf.Sin(radialAngle), 0);
                vertices[row * numVertexColumns + col] = dirRotation * (vertices[row * numVertexColumns + col] - point) + point;
                // These normals point out from the spline point; they are inverted after the loop.
                normals[row * numVertexColumns + col] = (vertices[row * numVertexColumns + col] - point).normalized;
                // The duplicate seam column gets u = 1 while column 0 has u = 0, so the texture
                // wraps without a visible jump in UVs.
                uvs[row * numVertexColumns + col] = new Vector2(col * deltaU, row * deltaV);

                // Each row after the first closes the band of quads between itself and the row
                // below; the last column only serves as the quads' right edge.
                if (row != 0 && col < (numVertexColumns - 1))
                {
                    // generate quad face for each segment
                    int faceStartVerticesIndex = numTriangleFaces * 3 + (row - 1) * radialSegments * 6 + col * 6;

                    // Side quads come after the start cap. With radial 8, row 1 col 0 starts at
                    // index 18, and row 2 col 3 starts at 18 + 48 + 18 = 84.
                    indices[faceStartVerticesIndex + 0] = row * numVertexColumns + col;
                    indices[faceStartVerticesIndex + 1] = row * numVertexColumns + col + 1;
                    indices[faceStartVerticesIndex + 2] = (row - 1) * numVertexColumns + col;

                    // second tri
                    indices[faceStartVerticesIndex + 3] = (row - 1) * numVertexColumns + col;
                    indices[faceStartVerticesIndex + 4] = row * numVertexColumns + col + 1;
                    indices[faceStartVerticesIndex + 5] = (row - 1) * numVertexColumns + col + 1;
                }
            }

            lastPos = point;
        }

        // lastly, remember to tie the first and last ones together
        bool flip = true;
        // Caps are triangulated in a zigzag between a left and a right pointer that move toward
        // each other. With radial 8 this gives (7,0,1), (7,1,2), (6,7,2), (6,2,3), (5,6,3),
        // (5,3,4): six triangles covering ring vertices 0 to 7.
        int left = 0;
        int right = 0;
        int top = 0;
        // Index of the first vertex in the last row, for example 27 - 9 = 18, so the end cap
        // reuses the same pattern offset to that ring.
        int bottom = numVertices - numVertexColumns;
        for (int x = 0; x < numTriangleFaces; x++)
        {
            int zero = x * 3;
            // End cap triangles start after the start cap and the side quads, for example (6 + 32)
            // * 3 = 114.
            int bot = (numTriangleFaces + numSquareFaces) * 3 + x * 3;

            if (x == 0)
            {
                top = 0;
                left = 1;
                // The right pointer starts at numVertexColumns - 2 because the last column
                // duplicates vertex 0.
                right = numVertexColumns - 2;
                flip = true;
            }
            else
            {
                if (flip)
                {
                    top = right;
                    right--;
                }
                else
                {
                    top = left;
                    left++;
                }
            }
            flip = !flip;

            indices[zero + 0] = right;
            indices[zero + 1] = top;
            indices[zero + 2] = left;
            // The end cap lists each triangle in the reverse order of the start cap, so the two
            // caps face opposite ways.
            indices[bot + 0] = bottom + left;
            indices[bot + 1] = bottom + top;
            indices[bot + 2] = bottom + right;
        }

        // assign to the mesh
        modelMesh.vertices = vertices;
        modelMesh.uv = uvs;
        modelMesh.triangles = indices;
        modelMesh.normals = normals;
        // The normals getter returns a copy, so the inverted values must be assigned back.
        Vector3[] norms = modelMesh.normals;
        for (int i = 0; i < norms.Length; i++)
        {
            norms[i] = -norms[i];
        }
        modelMesh.normals = norms;

        // Swapping the first two indices of every triangle reverses its winding to match the
        // inverted normals.
        for (int i = 0; i < modelMesh.subMeshCount; i++)
        {
            int[] triangles = modelMesh.GetTriangles(i);
            for (int j = 0; j < triangles.Length; j += 3)
            {
                int temp = triangles[j + 0];
                triangles[j + 0] = triangles[j + 1];
                triangles[j + 1] = temp;
            }
            modelMesh.SetTriangles(triangles, i);
        }

        modelMesh.RecalculateBounds();
        meshFilter.mesh = modelMesh;
    }

    /// <summary>
    /// Computes per-vertex tangents from UV gradients. Each triangle adds its s and t directions to
    /// its three vertices. Each sum is then made orthonormal to the vertex normal, and w stores the
    /// handedness.
    /// </summary>
    void calculateMeshTangents(Mesh mesh)
    {
        //speed up math by copying the mesh arrays
        int[] triangles = mesh.triangles;
        Vector3[] vertices = mesh.vertices;
        Vector2[] uv = mesh.uv;
        Vector3[] normals = mesh.normals;

        //variable definitions
        int triangleCount = triangles.Length;
        int vertexCount = vertices.Length;

        Vector3[] tan1 = new Vector3[vertexCount];
        Vector3[] tan2 = new Vector3[vertexCount];

        Vector4[] tangents = new Vector4[vertexCount];

        for (long a = 0; a < triangleCount; a += 3)
        {
            long i1 = triangles[a + 0];
            long i2 = triangles[a + 1];
            long i3 = triangles[a + 2];

            Vector3 v1 = vertices[i1];
            Vector3 v2 = vertices[i2];
            Vector3 v3 = vertices[i3];

            Vector2 w1 = uv[i1];
            Vector2 w2 = uv[i2];
            Vector2 w3 = uv[i3];

            float x1 = v2.x - v1.x;
            float x2 = v3.x - v1.x;
            float y1 = v2.y - v1.y;
            float y2 = v3.y - v1.y;
            float z1 = v2.z - v1.z;
            float z2 = v3.z - v1.z;

            float s1 = w2.x - w1.x;
            float s2 = w3.x - w1.x;
            float t1 = w2.y - w1.y;
            float t2 = w3.y - w1.y;

            // r is the inverse of the UV-space determinant, which turns position edges into
            // directions along the u and v axes.
            float r = 1.0f / (s1 * t2 - s2 * t1);

            Vector3 sdir = new Vector3((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);
            Vector3 tdir = new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);

            tan1[i1] += sdir;
            tan1[i2] += sdir;
            tan1[i3] += sdir;

            tan2[i1] += tdir;
            tan2[i2] += tdir;
            tan2[i3] += tdir;
        }

        for (long a = 0; a < vertexCount; ++a)
        {
            Vector3 n = normals[a];
            Vector3 t = tan1[a];

            // Makes t perpendicular to the normal and of unit length, keeping only its in-surface
            // part.
            Vector3.OrthoNormalize(ref n, ref t);
            tangents[a].x = t.x;
            tangents[a].y = t.y;
            tangents[a].z = t.z;

            // w is -1 when the accumulated v direction points opposite to normal × tangent, so
            // shaders can rebuild a correctly oriented bitangent.
            tangents[a].w = (Vector3.Dot(Vector3.Cross(n, t), tan2[a]) < 0.0f) ? -1.0f : 1.0f;
        }

        mesh.tangents = tangents;
    }
}
