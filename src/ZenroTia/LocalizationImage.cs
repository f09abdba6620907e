/*
 * Each time the object is enabled, it sets the Image to the sprite of the first entry matching
 * LocalizationProperties.currentLanguage, or to defSprite when no entry matches. Because the check
 * runs on enable, a language change shows only after the object is enabled again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ZenroTia
{
    public class LocalizationImage : MonoBehaviour
    {
        [Serializable]
        public class LocalizationImagePair
        {
            public SystemLanguage language;
            public Sprite sprite;
        }

        public Image img;
        public Sprite defSprite;

        public LocalizationImagePair[] localizationImages;
        
        private void OnEnable()
        {
            for (var i = 0; i < localizationImages.Length; i++)
            {
                if (LocalizationProperties.currentLanguage == localizationImages[i].language)
                {
                    img.sprite = localizationImages[i].sprite;
                    return;
                }
            }

            img.sprite = defSprite;
        }
    }
}
