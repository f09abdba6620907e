/*
 * Serializable pair of an optional visual prefab and an optional sound clip. Play spawns the
 * prefab and plays the clip through SFXManager, skipping whichever is unset.
 */
using UnityEngine;

namespace Quasatec {
    [System.Serializable]
    public class FX {
        public GameObject pref;
        public AudioClip sfx;

        public void Play (Vector3 position) {
            if (pref) {
                GameObject visual = Object.Instantiate(pref);
                visual.transform.position = position;
            }

            if (sfx) {
                SFXManager.PlaySFX(sfx);
            }
        }

        /// <summary>
        /// Leaves the spawned prefab at its own stored position, unlike the overload above.
        /// </summary>
        public void Play () {
            if (pref) {
                Object.Instantiate(pref);
            }

            if (sfx) {
                SFXManager.PlaySFX(sfx);
            }
        }
    }
}
