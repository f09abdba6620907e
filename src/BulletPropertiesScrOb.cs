/*
 * Asset holding one bullet type's data: prefab, range that BulletOld compares its travelled
 * distance with, UI icon and name, hit damage and a ricochet flag.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BulletProperties", menuName = "ScrObjects/BulletProperties")]
public class BulletPropertiesScrOb : ScriptableObject
{
    public BulletType type;

    public GameObject pref;
    public float distance;

    [Space(6)]
    public Sprite icon;
    public string showName;

    [Space(6)]
    public int damage;
    public bool isRicochet;
}
