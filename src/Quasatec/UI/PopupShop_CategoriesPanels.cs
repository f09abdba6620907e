/*
 * Switches the visible shop panel to match the selected category tab. Awake collects the child
 * PopupShop_CategoryPanel components, including inactive ones, so hidden panels are found too.
 * Once SignOnEvents subscribes it, each selection shows the panels with a matching category, hides
 * the rest and tints the background with the tab's panel color. Disabling removes the
 * subscription.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Quasatec.UI {
    public class PopupShop_CategoriesPanels : MonoBehaviour {
        public Image backgroundImg;

        PopupShop_CategoryPanel[] panels;

        void Awake() {
            Initialize();
        }

        void Initialize () {
            panels = GetComponentsInChildren<PopupShop_CategoryPanel>(true);
        }

        public void SignOnEvents () {
            PopupShop_CategoriesListItem.OnItemSelected += PopupShop_CategoriesListItem_OnItemSelected;
        }

        void PopupShop_CategoriesListItem_OnItemSelected(PopupShop_CategoriesListItem categoryListItem) {
            foreach (PopupShop_CategoryPanel panel in panels) {
                if (categoryListItem.category == panel.category) {
                    panel.Show();
                }
                else {
                    panel.Hide();
                }
            }

            backgroundImg.color = categoryListItem.colorPanel;
        }

        void OnDisable() {
            PopupShop_CategoriesListItem.OnItemSelected -= PopupShop_CategoriesListItem_OnItemSelected;
        }
    }
}
