/*
 * Data holder that pairs a skin type with the transform that holds the weapon.
 */
using UnityEngine;

public class CharacterSkin : MonoBehaviour
{
    public CharacterSkinType skinType;
    public Transform weaponContainer;
}
