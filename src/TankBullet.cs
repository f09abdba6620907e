/*
 * Enemy bullet subclass that adds nothing to EnemyBullet's behaviour.
 */
using UnityEngine;
using Quasatec;

public class TankBullet : EnemyBullet
{
}
