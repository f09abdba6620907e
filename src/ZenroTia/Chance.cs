/*
 * Rolls a percentage event whose odds start at the given default, climb after every miss, and go
 * back to the default with the miss count cleared when the event fires.
 */
using UnityEngine;

namespace ZenroTia
{
    public class Chance
    {
        private float defaultChance;
        private float currentChance;

        private int missCount;
        
        public Chance(float _defaultChance)
        {
            defaultChance = _defaultChance;
            Reset();
        }

        private void Reset()
        {
            currentChance = defaultChance;
            missCount = 0;
        }

        public bool IsEventTriggered()
        {
            if (Random.Range(0f, 100f) < currentChance)
            {
                Reset();
                return true;
            }

            missCount++;
            // The first miss adds the full default, and later misses add default/(2·(misses−1)),
            // so a default of 10 grows to 20, then 25, then 27.5.
            if (missCount <= 1)
                currentChance += defaultChance;
            else
                currentChance += (defaultChance / (2f * (missCount - 1)));

            return false;
        }
    }
}
