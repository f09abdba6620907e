/*
 * Drives an Image's fill amount from a value kept within 0 to 1. A missing filler is logged, not
 * thrown, and the stored value still updates.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class MaskedSlider : MonoBehaviour
    {
        [Range(0, 1)]
        public float value = 1f;

        public Image filler;

        public virtual void SetValue(float newValue)
        {
            value = Mathf.Clamp(newValue, 0f, 1f);
            if(filler != null)
                filler.fillAmount = value;
            else
                Debug.LogError("There is no reference to filler image");
        }
    }
}
