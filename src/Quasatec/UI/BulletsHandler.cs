/*
 * Each frame hides every bullet icon, then shows the first N, where N is BulletManager's available
 * count clamped to the range 0 to 2.
 */
using UnityEngine;

namespace Quasatec.UI {
    public class BulletsHandler : MonoBehaviour {
        public GameObject[] bulletsContainer;

        void Update() {
            DeactivateAll();

            // A count of 5 still shows two icons, so the array needs at least two entries.
            int count = Mathf.Clamp(BulletManager.instance.GetAvailableCount(), 0, 2);
            Activate(count); 
        }

        void DeactivateAll () {
            foreach (GameObject container in bulletsContainer) {
                container.SetActive(false);
            }
        }

        void Activate (int count) {
            for (int i = 0; i < count; i++) {
                bulletsContainer[i].SetActive(true);
            }
        }
    }
}
