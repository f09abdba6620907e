/*
 * One category tab of the shop. Initialize keeps a reference to the list only for an enabled tab;
 * a disabled tab instead takes the list's disabled colors on its button and title and ignores
 * clicks. Select colors the title as selected and raises the static OnItemSelected, which the list
 * uses to unselect other tabs and the panels use to show the matching panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Quasatec.UI {
    public class PopupShop_CategoriesListItem : MonoBehaviour {
        public bool isEnable;

        public Color colorPanel;
        public Text titleText;

        [Space (6)]
        public PopupShopCategory category;

        PopupShop_CategoriesList categoriesList;

        public static event CategorySelectedHandler OnItemSelected;

        public void Initialize (PopupShop_CategoriesList _categoriesList) {
            if (isEnable) {
                categoriesList = _categoriesList;
            }
            else {
                Button btn = GetComponentInChildren<Button>();
                // ColorBlock is a struct, so the copy is edited and assigned back for the change
                // to apply.
                ColorBlock block = btn.colors;
                block.normalColor = _categoriesList.colorDisabled;
                block.highlightedColor = _categoriesList.colorDisabled;
                btn.colors = block;

                titleText.color = _categoriesList.colorDisabledText;
            }
        }

        public void OnClick () {
            if (isEnable) {
                Select();
            }
        }

        public void Select () {
            // Needs categoriesList, which Initialize sets only for enabled tabs.
            titleText.color = categoriesList.colorSelectedText;
            NotifyAboutSelected();
        }

        void NotifyAboutSelected () {
            if (OnItemSelected != null) {
                OnItemSelected(this);
            }
        }

        public void Unselect () {
            if (isEnable) {
                titleText.color = categoriesList.colorUnselectedText;
            }
        }

        public delegate void CategorySelectedHandler (PopupShop_CategoriesListItem categoryListItem);
    }
}
