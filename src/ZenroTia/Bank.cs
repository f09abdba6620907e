/*
 * Holds two currencies in two layers. Permanent balances are loaded from PlayerPrefs and saved
 * back on every change, while session balances live only in static memory until they are
 * converted. Spending clamps at zero and adding has no bound check. At the end of a session the
 * session amounts are added to the permanent ones, either in full or halved, and then zeroed. The
 * Saved copies mirror the session values after each session add or spend, and only
 * ResetSessionCurrency clears them.
 */
using UnityEngine;

namespace ZenroTia
{
    public class Bank : MonoBehaviour
    {
        public static Bank instance { get; private set; }

        public static bool isInitialized => instance != null;

        public static int mainCurrencySession { get; private set; }
        public static int mainCurrency { get; private set; }
        public static int mainCurrencySessionSaved { get; private set; }

        public static int secondaryCurrencySession { get; private set; }
        public static int secondaryCurrency { get; private set; }
        public static int secondaryCurrencySessionSaved { get; private set; }

        private const string PREF_KEY_MAIN_CURRENCY = "MAIN_CURRENCY";
        private const string PREF_KEY_SECONDARY_CURRENCY = "SECONDARY_CURRENCY";

        
        public bool reachMode;
        
        
        private void Awake()
        {
            CreateSingleton();
            Load();
        }

        private void CreateSingleton()
        {
            // Later copies do not replace the first instance, but each one still runs Load, which
            // re-reads the static balances from PlayerPrefs.
            if (instance == null)
            {
                instance = this;
            }
        }

        private void Load()
        {
            mainCurrency = Loader.LoadInteger(PREF_KEY_MAIN_CURRENCY, 0);
            secondaryCurrency = Loader.LoadInteger(PREF_KEY_SECONDARY_CURRENCY, 0);

            // With reachMode set, both permanent balances become 9000 in memory, replacing the
            // loaded values. They reach PlayerPrefs only on the next Save.
            if (reachMode) EnableReachMode();
        }

        private void EnableReachMode()
        {
            mainCurrency = 9000;
            secondaryCurrency = 9000;
        }

        public bool IsEnoughMainCurrency(int count)
        {
            return count <= mainCurrency;
        }

        public bool IsEnoughMainCurrencySession(int count)
        {
            return count <= mainCurrencySession;
        }

        public bool IsEnoughSecondaryCurrency(int count)
        {
            return count <= secondaryCurrency;
        }

        public void SpendMainCurrency(int count)
        {
            // Spending more than the balance leaves zero rather than a negative value, so 30 minus
            // 50 gives 0. IsEnoughMainCurrency tells beforehand whether the full amount is there.
            mainCurrency = Mathf.Max(mainCurrency - count, 0);           
            Save();
        }

        public void SpendMainCurrencySession(int count)
        {
            mainCurrencySession = Mathf.Max(mainCurrencySession - count, 0);
            // Session values are never written to PlayerPrefs; only the static fields change.
            mainCurrencySessionSaved = mainCurrencySession;
        }

        public void SpendSecondaryCurrency(int count)
        {
            secondaryCurrency = Mathf.Max(secondaryCurrency - count, 0);
            Save();
        }

        public void AddMainCurrency(int count)
        {
            mainCurrency += count;
            Save();
        }

        public void AddMainCurrencySession(int count)
        {
            mainCurrencySession += count;
            mainCurrencySessionSaved = mainCurrencySession;
        }

        public void AddSecondaryCurrency(int count)
        {
            secondaryCurrency += count;
            Save();
        }

        public void AddSecondaryCurrencySession(int count)
        {
            secondaryCurrencySession += count;
            secondaryCurrencySessionSaved = secondaryCurrencySession;
        }

        private void Save()
        {
            PlayerPrefs.SetInt(PREF_KEY_MAIN_CURRENCY, mainCurrency);
            PlayerPrefs.SetInt(PREF_KEY_SECONDARY_CURRENCY, secondaryCurrency);
        }

        public void ConvertSessionCurrencyToPermanent()
        {
            // Each add saves on its own, and Save runs once more after the session values are
            // zeroed. The Saved copies keep their last values here.
            AddMainCurrency(mainCurrencySession);
            AddSecondaryCurrency(secondaryCurrencySession);

            mainCurrencySession = 0;
            secondaryCurrencySession = 0;

            Save();
        }

        public void ConfertSesstionCurrencyToPermanentHalf()
        {
            // RoundToInt rounds a .5 result to the nearest even number, so a session of 5 gives 2
            // and a session of 7 gives 4.
            var mainCurrHalf = Mathf.RoundToInt((float)mainCurrencySession / 2);
            var secondaryCurrHalf = Mathf.RoundToInt((float)secondaryCurrencySession / 2);

            AddMainCurrency(mainCurrHalf);
            AddSecondaryCurrency(secondaryCurrHalf);

            mainCurrencySession = 0;
            secondaryCurrencySession = 0;

            Save();
        }

        public void ResetSessionCurrency()
        {
            mainCurrencySession = 0;
            mainCurrencySessionSaved = 0;
            secondaryCurrencySession = 0;
            secondaryCurrencySessionSaved = 0;

            Save();
        }

        [ContextMenu("Clean currency info")]
        public void CleanCurrencyInfo()
        {
            // Deletes only the stored keys. The balances in memory stay until the next Load, and
            // the next Save writes them back.
            PlayerPrefs.DeleteKey(PREF_KEY_MAIN_CURRENCY);
            PlayerPrefs.DeleteKey(PREF_KEY_SECONDARY_CURRENCY);
            
            Debug.Log("BANK info was cleaned");
        }
    }
}
