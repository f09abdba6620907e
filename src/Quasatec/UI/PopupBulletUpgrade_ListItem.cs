/*
 * One row of the bullet list. It shows the bullet's icon and title, a mark when the bullet has
 * unused ammo, and a selected or unselected background. Selecting it, by click or from the list's
 * Setup, swaps the background and raises the static OnItemSelected with itself and its bullet,
 * which the list and popup use to unselect others and show details. While enabled it also
 * refreshes its mark after any ammo purchase.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Quasatec.UI {
    public class PopupBulletUpgrade_ListItem : MonoBehaviour {
        public Image iconImg;
        public Text titleField;
        public GameObject canUpgradeMark;

        [Space(6)]
        public Image btnBackground;
        public Sprite selectedItemBackSprite;
        public Sprite unselectedItemBackSprite;

        Bullet bullet;

        public static event ItemSelectedHandler OnItemSelected;

        public void Setup (Bullet _bullet) {
            bullet = _bullet;
            // Items start unselected; the list selects the current one after Setup.
            Unselect();

            Bullet.BulletProperties prop = _bullet.properties;
            iconImg.sprite = prop.icon;
            titleField.text = prop.GetTitle();

            UpdateIconColor(bullet);
            UpdateMark();
        }

        public void UpdateIconColor(Bullet _bullet) {
            // Items holding another bullet ignore the call, so the list can pass one bullet to all
            // items.
            if (bullet == _bullet) {
                if (bullet.GetRank() < 0) {
                    iconImg.color = Bullet.transparentIconColor;
                }
                else {
                    iconImg.color = Color.white;
                }
            }
        }

        public void UpdateMark () {
            bool showMark = (bullet.GetAmmo().notUsedCount > 0);
            canUpgradeMark.SetActive(showMark);
        }

        public void Select () {
            btnBackground.sprite = selectedItemBackSprite;

            // The event is static, so every subscriber hears selections from any item.
            if (OnItemSelected != null) {
                OnItemSelected.Invoke(this, bullet);
            }
        }

        public void Unselect () {
            btnBackground.sprite = unselectedItemBackSprite;
        }

        public void OnBtnClick () {
            Select();
        }

        void OnEnable() {
            PopupPurchaseAmmo_Item.OnPurchasedComplete += UpdateMark;
        }

        void OnDisable() {
            PopupPurchaseAmmo_Item.OnPurchasedComplete -= UpdateMark;
        }

        public delegate void ItemSelectedHandler (PopupBulletUpgrade_ListItem item, Bullet bullet);
    }
}
