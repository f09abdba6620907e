/*
 * Keeps three booster values (speed, life and magnet range) as shared static state. Initialize
 * loads them once from PlayerPrefs, and every change writes all three back together. The life and
 * magnet setters also raise events so listeners can react, while a speed change raises none.
 */
using UnityEngine;

namespace Quasatec
{
    public static class Boosters
    {
        private static bool isInitialized;
        private static bool debugMode;

        public static float speedBoost { get; private set; }
        public static float lifeBoost { get; private set; }
        public static float magnetRangeBoost { get; private set; }

        public delegate void MagnetRangeChangeHandler(float newValue);
        public delegate void LifeBoosterHandler(float newValue);

        public static event MagnetRangeChangeHandler OnMagnetRangeChanged;
        public static event LifeBoosterHandler OnLifeBoosterChanged;

        #region PREFS
        const string PREF_NAME_SPEED = "BOOST_SPEED";
        const string PREF_NAME_LIFE = "BOOST_LIFE";
        const string PREF_NAME_MAGNET = "BOOST_MAGNET";
        #endregion

        /// <summary>
        /// Only the first call loads the values and sets debugMode; later calls do nothing, even
        /// with a different flag. Call it before any setter: Save writes all three values, and
        /// before Load the other two are still 0.
        /// </summary>
        public static void Initialize(bool _debugMode = false)
        {
            if (isInitialized == false) {
                debugMode = _debugMode;

                Load();

                isInitialized = true;

                Log("Boosters initialized. speedboost = " + speedBoost + ", lifeBoost = " + lifeBoost + ", magnetRangeBoost" + magnetRangeBoost);
            }
        }

        private static void Load()
        {
            // A key that has never been saved falls back to 1.
            speedBoost = Loader.LoadFloat(PREF_NAME_SPEED, 1f);
            lifeBoost = Loader.LoadFloat(PREF_NAME_LIFE, 1f);
            magnetRangeBoost = Loader.LoadFloat(PREF_NAME_MAGNET, 1f);
        }

        /// <summary>
        /// Negative input is clamped, so -0.5 becomes 0, and the value is saved before any listener
        /// hears about it.
        /// </summary>
        public static void SetBoostSpeed(float newValue)
        {
            speedBoost = Mathf.Max(newValue, 0f);
            Save();
        }

        public static void SetBoostLifes(float newValue)
        {
            lifeBoost = Mathf.Max(newValue, 0f);
            Save();

            if (OnLifeBoosterChanged != null) OnLifeBoosterChanged(lifeBoost);
        }

        public static void SetBoostMagnetRange(float newValue)
        {
            magnetRangeBoost = Mathf.Max(newValue, 0f);
            Save();

            if (OnMagnetRangeChanged != null) OnMagnetRangeChanged(magnetRangeBoost);
        }

        private static void Save()
        {
            PlayerPrefs.SetFloat(PREF_NAME_SPEED, speedBoost);
            PlayerPrefs.SetFloat(PREF_NAME_LIFE, lifeBoost);
            PlayerPrefs.SetFloat(PREF_NAME_MAGNET, magnetRangeBoost);
        }

        private static void Log(string text)
        {
            if (debugMode) Debug.Log(text);
        }
    } 
}
