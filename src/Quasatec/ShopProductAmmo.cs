/*
 * Shop product of ammo of one bullet type (the x2/x5 packs and the gizmos items); the buyer adds
 * the ammo on a successful purchase.
 */
using UnityEngine;

namespace Quasatec
{
    [CreateAssetMenu(fileName = "ProductAmmo", menuName = "Shop/Ammo")]
    public class ShopProductAmmo : ZenroTia.ShopProduct
    {
        [Header("Ammo properties:")]
        public BulletType bulletType;
        public int ammoCount;
    }
}
