/*
 * Drop chance for one bullet type. It grows by step on each NextStep call, clamped to 0–100, and
 * returns to baseChance whenever a roll succeeds.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Quasatec {

    [Serializable]
    public class CollectableAmmoChance {

        public BulletType bulletType;

        [Range(0, 100)]
        public float baseChance = 10;

        [Tooltip("Increment step for next room")]
        public float step = 1;

        public float bossBoost = 1;

        public float currentChance { get; private set; }

        public void Initialize() {
            Reset();
        }

        public void Reset() {
            currentChance = baseChance;
        }

        public void NextStep() {
            currentChance = Mathf.Clamp(currentChance + step, 0, 100);
        }

        public bool Do() {
            float boss = LevelConfigMan.instance.isBossRoom ? bossBoost : 0;
            // Boss rooms add bossBoost to the roll without storing it; a current chance of 12 plus
            // a boost of 1 succeeds when the random value is below 13.
            bool result = Random.Range(0f, 100f) < currentChance + boss;
            if (result) {
                Reset();
            }
            return result;
        }
        
    }

}
