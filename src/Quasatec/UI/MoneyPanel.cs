/*
 * Shows the player's currency total, plus the button and plus icons that open the bank tab of the
 * shop, but only in the home scene. While the panel is enabled, a coroutine refreshes the text
 * every 0.2 s of unscaled time. The value is the banked currency plus the session currency, and it
 * keeps updating when timeScale is zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Quasatec.UI {
    public class MoneyPanel : MonoBehaviour {
        public Text KMFField;

        [Space(6)]
        public Button moneyBtn;
        public GameObject[] plusIcons;

        void OnEnable() {
            StartLive();
        }

        void StartLive() {
            // Stopping by name first keeps a re-enable from running two loops; the string form
            // lets StopCoroutine match the routine started by name.
            StopCoroutine("LiveRoutine");
            StartCoroutine("LiveRoutine");
        }

        IEnumerator LiveRoutine() {
            WaitForSecondsRealtime frame = new WaitForSecondsRealtime(0.2f);
            while (true) {
                // The wait comes before the first update, so the text is first set 0.2 s after
                // enabling.
                yield return frame;

                UpdateInfo();
            }
        }

        void UpdateInfo() {
            KMFField.text = (ZenroTia.Bank.mainCurrency + ZenroTia.Bank.mainCurrencySession).ToString();
        }

        void Start() {
            LateInitialize();
        }

        void LateInitialize () {
            if (moneyBtn != null) {
                bool isHome = IsItHomeScene();
                moneyBtn.gameObject.SetActive(isHome);
                foreach (GameObject icon in plusIcons) {
                    icon.SetActive(isHome);
                }
            }
        }

        bool IsItHomeScene () {
            // Exact scene name match, so renaming the scene hides the button everywhere.
            return (SceneManager.GetActiveScene().name.Equals("04 HOME"));
        }

        public void OnMoneyBtnCick () {
            UIHome.instance.ShowPopupShop(PopupShopCategory.Bank);
        }

        void OnDisable() {
            StopCoroutine("LiveRoutine");
        }
    }
}
