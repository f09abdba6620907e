/*
 * Shows a pointer object until its parent ActivatedItem is first activated, and remembers that
 * through a saved bool under prefKey that defaults to true. On Awake, if the flag is still true,
 * it subscribes to the item's activation and to the sibling TriggerReactor's player-enter event.
 * Entering the trigger turns the pointer on. Activation hides the pointer, sets the flag to false
 * and drops both subscriptions, so later Awakes skip setup entirely.
 */
using UnityEngine;

namespace Quasatec {
    public class ActivatedObjectPointer : MonoBehaviour {
        public GameObject pointerObject;
        public string prefKey;

        void Awake() {
            if (ShouldShow()) {
                Initialize();
            }
        }

        bool ShouldShow() {
            return Loader.LoadBool(prefKey, true);
        }

        void Initialize() {
            ActivatedItem item = GetComponentInParent<ActivatedItem>();
            if (item) {
                item.OnItemActivated += OnItemActivated;
            }

            TriggerReactor trigger = GetComponent<TriggerReactor>();
            if (trigger) {
                trigger.OnPlayerEnter.AddListener(TryToShow);
            }
        }

        void OnItemActivated (ActivatedItem item) {
            // Unsubscribing first keeps this from running again for the same item.
            item.OnItemActivated -= OnItemActivated;

            pointerObject.SetActive(false);
            Loader.SetBool(prefKey, false);

            TriggerReactor trigger = GetComponent<TriggerReactor>();
            if (trigger) {
                trigger.OnPlayerEnter.RemoveListener(TryToShow);
            }
        }

        public void TryToShow () {
            if (ShouldShow()) {
                pointerObject.SetActive(true);
            }
        }

        [ContextMenu("Reset pointer")]
        void ResetPointer () {
            // Deletes the PlayerPrefs entry for prefKey; run from the component's context menu in
            // the editor.
            PlayerPrefs.DeleteKey(prefKey);
            Debug.Log("Pref key deleted: " + prefKey);
        }
    }
}
