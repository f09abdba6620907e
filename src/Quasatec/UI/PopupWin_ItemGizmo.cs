/*
 * One entry in the win popup's ammo row. Setup remembers the bullet type, takes the icon from the
 * first Ammo-category shop product with that type, and shows the session ammo count for that type.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenroTia;

namespace Quasatec.UI
{
    public class PopupWin_ItemGizmo : MonoBehaviour
    {
        public BulletType currentBulletType { get; private set; }

        public Image imgIcon;
        public Text textValue;


        public void Setup(BulletType bulletType)
        {
            currentBulletType = bulletType;

            InitIcon(bulletType);
            InitValue(bulletType);
        }

        void InitIcon(BulletType bulletType)
        {
            ZenroTia.ShopBase shopBase = ZenroTia.ShopBase.instance;
            var items = shopBase.GetProductsOfCategory(ProductCategory.Ammo);

            foreach (var product in items)
            {
                var productAmmo = product as ShopProductAmmo;

                // The loop stops at the first match; if no product matches, the sprite stays as
                // the prefab set it.
                if (productAmmo.bulletType == bulletType)
                {
                    imgIcon.sprite = productAmmo.icon;
                    break;
                }
            }
        }

        void InitValue(BulletType bulletType)
        {
            int value = BulletManager.instance.GetAmmoSessionCount(bulletType);
            textValue.text = value.ToString();
        }
    }
}
