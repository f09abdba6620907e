/*
 * Allows the pick-up only while the linked bullet is not shooting.
 */
using UnityEngine;
using Quasatec;

public class PickUpBullet : PickUpItem
{
    public Quasatec.Bullet bullet;

    public override void PickUp()
    {
        if(!bullet.isShooting)
        {
            base.PickUp();
        }
    }
}
