/*
 * Component holding the weapon skin type a reward object carries.
 */
using UnityEngine;

public class RewardWeapon : MonoBehaviour
{
    public WeaponSkinType weaponType;
}
