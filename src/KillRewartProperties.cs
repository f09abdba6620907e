/*
 * One reward prefab paired with its spawn chance in percent.
 */
using UnityEngine;

[System.Serializable]
public class KillRewartProperties
{
    public GameObject pref;

    [Range(0f, 100f)]
    public float chance;
}
