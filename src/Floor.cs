/*
 * Builds a flat floor at runtime. Awake keeps the box collider off until init sizes and enables
 * it. init then builds one quad mesh of size.x by size.z centred on the object, with upward
 * normals and UVs offset by a random amount, and assigns a random floor material for the level
 * setting.
 */
using UnityEngine;

public class Floor : MonoBehaviour
{
    public BoxCollider col;
    public MeshFilter mf;
    public MeshRenderer mr;
    public Material mat;

    private void Awake()
    {
        col.enabled = false;
    }

    public void init(Vector3 size, LevelSetting setting)
    {
        col.size = size;
        col.enabled = true;

        Mesh mesh = new Mesh();

        //Assign to your MeshFilter
        mf.mesh = mesh;

        // Corners lie at y = 0 around the local origin; e.g. size 10 by 6 spans x from -5 to 5 and
        // z from -3 to 3.
        Vector3[] verts = new Vector3[4];
        verts[0] = new Vector3(-size.x / 2, 0, -size.z / 2);
        verts[1] = new Vector3(size.x / 2, 0, -size.z / 2);
        verts[2] = new Vector3(-size.x / 2, 0, size.z / 2);
        verts[3] = new Vector3(size.x / 2, 0, size.z / 2);

        mesh.vertices = verts;

        // Two triangles (0,2,1) and (2,3,1), wound clockwise when seen from above, so the visible
        // face points up to match the normals.
        int[] tris = new int[6];
        tris[0] = 0;
        tris[1] = 2;
        tris[2] = 1;
        tris[3] = 2;
        tris[4] = 3;
        tris[5] = 1;

        // Assign to your mesh
        mesh.triangles = tris;

        Vector3[] normals = new Vector3[4];
        normals[0] = Vector3.up;
        normals[1] = Vector3.up;
        normals[2] = Vector3.up;
        normals[3] = Vector3.up;
        // Assign to your mesh
        mesh.normals = normals;


        // Each UV is (offset + size) / 16, so the texture repeats every 16 units and a whole
        // offset from 0 to 16 shifts the pattern per floor; e.g. size.x 10 with rndX 3 gives u
        // from 3/16 to 13/16.
        Vector2[] uvs = new Vector2[4];
        float textureRes = 16f;
        float rndX = Mathf.Round(UnityEngine.Random.Range(0, textureRes));
        float rndY = Mathf.Round(UnityEngine.Random.Range(0, textureRes));
        float x0 = rndX;
        float x1 = rndX + size.x;
        float y0 = rndY;
        float y1 = rndY + size.z;

        uvs[0] = new Vector2(x0, y0) / textureRes;
        uvs[1] = new Vector2(x1, y0) / textureRes;
        uvs[2] = new Vector2(x0, y1) / textureRes;
        uvs[3] = new Vector2(x1, y1) / textureRes;

        mesh.uv = uvs;

        var mats = VisualSetting.instance.getFloorMaterialsForSetting(setting);

        // The integer Random.Range excludes its upper bound, so any material in the array can be
        // picked.
        mr.material = mats[UnityEngine.Random.Range(0, mats.Length)];

    }
}
