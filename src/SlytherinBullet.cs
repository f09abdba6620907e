/*
 * Declares no members of its own, so every behaviour comes unchanged from EnemyBullet.
 */
using UnityEngine;

public class SlytherinBullet : EnemyBullet
{
}
