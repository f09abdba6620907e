/*
 * Adds nothing to EnemyBullet, so Sweety bullets behave as the base bullet.
 */
using UnityEngine;

public class SweetyBullet : EnemyBullet
{
}
