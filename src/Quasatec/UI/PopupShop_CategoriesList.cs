/*
 * Holds the colors for the shop's category tabs and coordinates them. Initialize passes itself to
 * every tab, so enabled tabs can reach the colors and disabled ones get greyed. It then selects
 * the first tab with the requested category. After SignOnEvents, each selection unselects every
 * other tab, until the component is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Quasatec.UI {
    public class PopupShop_CategoriesList : MonoBehaviour {
        public Color colorDisabled;
        public Color colorDisabledText;
        public Color colorSelectedText;
        public Color colorUnselectedText;

        public void Initialize (PopupShopCategory categorySelected) {
            PopupShop_CategoriesListItem[] items = GetComponentsInChildren<PopupShop_CategoriesListItem>();

            foreach (PopupShop_CategoriesListItem item in items) {
                item.Initialize(this);
            }

            foreach (PopupShop_CategoriesListItem item in items) {
                if (item.category == categorySelected) {
                    // Stops at the first match; if no tab has the category, nothing is selected.
                    item.Select();
                    return;
                }
            }
        }

        public void SignOnEvents () {
            PopupShop_CategoriesListItem.OnItemSelected += PopupShop_CategoriesListItem_OnItemSelected;
        }

        void PopupShop_CategoriesListItem_OnItemSelected (PopupShop_CategoriesListItem categoryListItem) {
            // Tabs are looked up again on each selection rather than cached.
            PopupShop_CategoriesListItem[] items = GetComponentsInChildren<PopupShop_CategoriesListItem>();

            foreach (PopupShop_CategoriesListItem item in items) {
                if (item != categoryListItem) {
                    item.Unselect();
                }
            }
        }

        void OnDisable() {
            PopupShop_CategoriesListItem.OnItemSelected -= PopupShop_CategoriesListItem_OnItemSelected;
        }
    }
}
