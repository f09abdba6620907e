/*
 * Pickup that, when collected, adds one session ammo of its bullet type through BulletManager
 * before the base collect logic runs.
 */
using UnityEngine;

namespace Quasatec {

    public class CollectableAmmo : CollectableObject {

        [Space(6)]
        public BulletType bulletType;

        protected override void Collect() {
            int count = 1;
            BulletManager.instance.AddAmmoSession(bulletType, count, false);
            base.Collect();
        }


    }

}
