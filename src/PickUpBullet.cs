using UnityEngine;
using Quasatec;

public class PickUpBullet : PickUpItem
{
    public Bullet bullet;

    public override void PickUp()
    {
        if(!bullet.isShooting)
        {
            base.PickUp();
        }
    }
}
