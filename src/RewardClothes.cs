/*
 * Component holding the character skin type a reward object carries.
 */
using UnityEngine;

public class RewardClothes : MonoBehaviour
{
    public CharacterSkinType clothesType;
}
