/*
 * Swaps the material on all mesh and skinned mesh renderers under this object between a default
 * and a mask material; the context menu entries allow triggering each swap from the inspector.
 */
using UnityEngine;

public class MegaBroChangeMaterial : MonoBehaviour {

    public Material defMaterial;
    public Material maskMaterial;

    [ContextMenu("Switch to default")]
    public void SwitchToDefault()
    {
        ChangeMaterialTo(defMaterial);
    }

    [ContextMenu("Switch to mask")]
    public void SwitchToMask()
    {
        ChangeMaterialTo(maskMaterial);
    }

    private void ChangeMaterialTo( Material mat )
    {
        foreach(var mr in GetComponentsInChildren<MeshRenderer>())
        {
            mr.material = mat;
        }

        foreach(var mr in GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            mr.material = mat;
        }
    }
}
