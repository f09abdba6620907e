/*
 * Builds one list item per bullet under itemsContainer and keeps one of them highlighted. Setup
 * destroys the previous items, creates new ones from itemPref and selects the one whose type
 * matches Bullet.currentSetup, which raises the items' static selection event. While enabled, it
 * listens to that event to unselect the other items, and to the info panel's update event to
 * refresh each item's mark and icon color.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Quasatec.UI {
    public class PopupBulletUpgrade_BulletList : MonoBehaviour {
        public PopupBulletUpgrade_ListItem itemPref;
        public Transform itemsContainer;

        List<PopupBulletUpgrade_ListItem> itemsList;

        void OnEnable() {
            PopupBulletUpgrade_ListItem.OnItemSelected += OnItemSelected;
            PopupBulletUpgrade_Info.OnInfoUpdated += UpdateVisual;
        }

        void OnItemSelected (PopupBulletUpgrade_ListItem selectedItem, Bullet bullet) {
            foreach (PopupBulletUpgrade_ListItem item in itemsList) {
                if (item != selectedItem) {
                    item.Unselect();
                }
            }
        }

        void Awake() {
            Initialize();
        }

        void Initialize () {
            itemsList = new List<PopupBulletUpgrade_ListItem>();
        }

        public void Setup (Bullet[] bullets) {
            Clear();

            foreach (Bullet bullet in bullets) {
                var item = CreateListItem(bullet);
                // Select runs before the item joins itemsList, so the unselect pass it triggers
                // only covers items created earlier.
                if (bullet.type == Bullet.currentSetup.type) {
                    item.Select();
                }

                itemsList.Add(item);
            }
        }

        void Clear () {
            foreach (PopupBulletUpgrade_ListItem item in itemsList) {
                // Destroy is deferred to the end of the frame, so old items still exist briefly
                // while new ones are created.
                Destroy(item.gameObject);
            }

            itemsList.Clear();
        }

        PopupBulletUpgrade_ListItem CreateListItem (Bullet bullet) {
            PopupBulletUpgrade_ListItem newItem = Instantiate(itemPref, itemsContainer);
            newItem.Setup(bullet);

            return newItem;
        }

        void OnDisable() {
            PopupBulletUpgrade_ListItem.OnItemSelected -= OnItemSelected;
            PopupBulletUpgrade_Info.OnInfoUpdated -= UpdateVisual;
        }

        void UpdateVisual (Bullet _bullet) {
            foreach (PopupBulletUpgrade_ListItem item in itemsList) {
                item.UpdateMark();
                // Every item refreshes its mark, but only the item holding this bullet changes its
                // icon color.
                item.UpdateIconColor(_bullet);
            }
        }

    }
}
