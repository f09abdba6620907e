/*
 * Shop product for a bullet type. Apply runs the base apply and then switches the BulletManager's
 * bullets to that type. A separate private helper rents the type for a 12-hour period through the
 * BulletRentManager.
 */
using UnityEngine;
using ZenroTia;

namespace Quasatec.Shop
{
    [CreateAssetMenu(fileName = "ProductBullet", menuName = "Shop/Bullet")]
    public class ShopProduct_Bullet : ShopProduct
    {
        [Header("Bullets properties:")]
        public Bullet bulletPref;
        public BulletType type { get { return bulletPref.type; } }

        public override void Apply()
        {
            base.Apply();
            BulletManager.instance.UpdateBulletsToNew(bulletPref.type);
        }

        // A bullet is owned by its ammo's rank, not by a stored purchase flag.
        protected override bool IsPurchased()
        {
            return bulletPref.IsPurchased();
        }

        void ApplyRent()
        {
            BulletRentManager.instance.Rent(bulletPref.type, TimePeriodTime._12Hours);
        }
    }
}
