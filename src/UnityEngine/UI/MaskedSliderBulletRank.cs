/*
 * Maps an ammo count to the fill bar and lights rank circles at 5, 10 and 20. SetValue(int)
 * overloads the float version, so int calls made through this type land here.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class MaskedSliderBulletRank : MaskedSlider
    {
        [Range(0, 20)]
        public int ammoCount = 3;
        
        [Space(6f)]
        public GameObject circleRank1;
        public GameObject circleRank2;
        public GameObject circleRank3;

        private float GetValue(int newAmmoCount)
        {
            float valuePerSingleAmmo = 0.06666667f;
            
            // Each ammo up to 10 adds the full step and each one past 10 adds half a step, so 10
            // gives about 0.667 and 20 about 1.0; the base clamps larger counts.
            if (newAmmoCount <= 10)
                return valuePerSingleAmmo * newAmmoCount;

            return valuePerSingleAmmo * 10f + valuePerSingleAmmo / 2f * (newAmmoCount - 10);
        }
        
        public void SetValue(int newAmmoCount)
        {
            // Clearing all circles first means a count lower than before leaves only the right
            // ones lit. All three circle references must be assigned.
            TurnOffAllCircles();
            
            base.SetValue(GetValue(newAmmoCount));
            
            if(newAmmoCount >= 5)
            {
                circleRank1.SetActive(true);

                if (newAmmoCount >= 10)
                {
                    circleRank2.SetActive(true);
                    
                    if(newAmmoCount >= 20)
                        circleRank3.SetActive(true);
                }
            }
        }

        private void TurnOffAllCircles()
        {
            circleRank1.SetActive(false);
            circleRank2.SetActive(false);
            circleRank3.SetActive(false);
        }
    }
}
