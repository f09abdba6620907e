using UnityEngine;

public class TestCube : MonoBehaviour
{
    public void Colorize()
    {
        // Get a reference to the mesh.
        var meshFilter = GetComponent<MeshFilter>();
        Mesh mesh = null;
        if (meshFilter != null)
            mesh = meshFilter.mesh;

        // Make sure we have a reference.
        if ((mesh == null) || (mesh.uv.Length != 24))
            Debug.Log("Script needs to be attached to built-in cube");
        else
        {
            // Make some temporary reference points.
            var textureMap = mesh.uv;

            textureMap[0] = new Vector2(0.000f, 0.000f); // Far bottom left texture corner
            textureMap[1] = new Vector2(0.333f, 0.000f); // Far bottom right texture corner
            textureMap[2] = new Vector2(0.000f, 0.333f); // Far top left texture corner
            textureMap[3] = new Vector2(0.333f, 0.333f); // Far top right texture corner

            textureMap[8] = new Vector2(0.334f, 0.000f); // Needed to overlap the pixels to alleviate seams.
            textureMap[9] = new Vector2(0.666f, 0.000f);
            textureMap[4] = new Vector2(0.334f, 0.333f);
            textureMap[5] = new Vector2(0.666f, 0.333f);

            textureMap[10] = new Vector2(0.667f, 0.000f);
            textureMap[11] = new Vector2(1.000f, 0.000f);
            textureMap[6] = new Vector2(0.667f, 0.333f);
            textureMap[7] = new Vector2(1.000f, 0.333f);

            // Now rows 2 and 3:

            textureMap[12] = new Vector2(0.000f, 0.334f);
            textureMap[14] = new Vector2(0.333f, 0.334f);
            textureMap[15] = new Vector2(0.000f, 0.666f);
            textureMap[13] = new Vector2(0.333f, 0.666f);

            textureMap[16] = new Vector2(0.334f, 0.334f);
            textureMap[18] = new Vector2(0.666f, 0.334f);
            textureMap[19] = new Vector2(0.334f, 0.666f);
            textureMap[17] = new Vector2(0.666f, 0.666f);

            textureMap[20] = new Vector2(0.667f, 0.334f);
            textureMap[22] = new Vector2(1.000f, 0.334f);
            textureMap[23] = new Vector2(0.667f, 0.666f);
            textureMap[21] = new Vector2(1.000f, 0.666f);

            // Reassign modified texture map back to mesh.
            mesh.uv = textureMap;
        }
    }
}
