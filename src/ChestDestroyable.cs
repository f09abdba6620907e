/*
 * Enemy subtype whose Hit and Death overrides are empty, so calls to them have no effect.
 */
using UnityEngine;

public class ChestDestroyable : Enemy
{
    public override void Hit(int damage, BulletType type)
    {

    }

    public override void Death()
    {

    }
}
