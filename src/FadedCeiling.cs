/*
 * Scales this object to the given x and z sizes plus 8 each, putting z on the local y axis as for
 * an upright quad.
 */
using UnityEngine;

public class FadedCeiling : MonoBehaviour
{
    public void init(Vector3 size)
    {
        size.x += 8f;
        size.z += 8f;

        transform.localScale = new Vector3(size.x, size.z, 1);
    }
}
