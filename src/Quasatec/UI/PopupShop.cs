/*
 * Shop popup that opens on a given category. Show makes the screen visible, then a coroutine
 * subscribes the panels and the category list to the tab selection event, waits one frame and only
 * then selects the requested category, so both subscribers react to that first selection.
 */
using System.Collections;

namespace Quasatec.UI {
    public class PopupShop : UIScreenAdapter {
        public void Show (PopupShopCategory categorySelected) {
            base.Show();

            StartCoroutine(InitializeRoutine(categorySelected));
        }

        IEnumerator InitializeRoutine (PopupShopCategory categorySelected) {
            GetComponentInChildren<PopupShop_CategoriesPanels>().SignOnEvents();
            PopupShop_CategoriesList categoriesList = GetComponentInChildren<PopupShop_CategoriesList>();
            categoriesList.SignOnEvents();

            yield return null;

            categoriesList.Initialize(categorySelected);
        }

        public void OnCloseBtnClick () {
            Hide();
        }
    }
}
