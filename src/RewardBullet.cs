/*
 * Component holding the bullet type a reward object carries.
 */
using UnityEngine;

public class RewardBullet : MonoBehaviour
{
    public BulletType type;
}
