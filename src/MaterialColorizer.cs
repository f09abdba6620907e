/*
 * Tints every Renderer under this object by writing a colour into each one's material "_Color"
 * property; ResetColor writes white back.
 */
using UnityEngine;

public class MaterialColorizer : MonoBehaviour {

    private Renderer[] renderers;

    void Awake()
    {
        Initialize();
    }

    /// <summary>
    /// Renderers are cached once in Awake, so renderers added later are not tinted.
    /// </summary>
    private void Initialize()
    {
        renderers = GetComponentsInChildren<Renderer>();
    }

    public void SetColor(Color color)
    {
        foreach (var rend in renderers)
        {
            SetColorOfMaterial(rend.material, color);
        }
    }

    private void SetColorOfMaterial(Material material, Color color)
    {
        material.SetColor("_Color", color);
    }

    public void ResetColor()
    {
        SetColor(Color.white);
    }
}
