/*
 * Shows the what's-new popup only when updateNumber is above the last number stored for it. Before
 * filling the two text fields, it waits for the localization dictionary to finish initializing.
 * Closing the popup through its button stores updateNumber, so the popup stays hidden until
 * updateNumber is raised.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Quasatec.UI
{
    public class PopupUpdateNews : UIScreenAdapter
    {
        public int updateNumber;

        public Text currentUpdatesField;
        public Text nextUpdatesField;

        const string PREF_KEY_UPDATE_NUMBER = "UPDATE_NUMBER";

        bool ShouldShow()
        {
            // -1 is passed as the fallback, so when nothing is stored any updateNumber of 0 or
            // more makes the popup show.
            int lastShownUpdateNumber = Loader.LoadInteger(PREF_KEY_UPDATE_NUMBER, -1);
            return lastShownUpdateNumber < updateNumber;
        }

        public override void Show()
        {
            base.Show();

            // base.Show has already run, so a popup that is not due is shown and then hidden at
            // once.
            if (!ShouldShow()) 
            {
                Hide();
                return;
            }

            StartCoroutine("ShowDelay");
        }

        IEnumerator ShowDelay()
        {
            // Polls once per frame until localization is ready, then fills the texts.
            while (!LocalizationDictionary.isInitialized)
            {
                yield return null;
            }

            Setup();
        }

        void Setup()
        {
            currentUpdatesField.text = LocalizationDictionary.GetWords("ID_UPDATES_CURRENT");
            nextUpdatesField.text = LocalizationDictionary.GetWords("ID_UPDATES_NEXT");
        }

        public void OnCloseBtnClick()
        {
            Save();
            Hide();
        }

        void Save()
        {
            // updateNumber is stored only here, through the close button; hiding the popup any
            // other way leaves it due.
            PlayerPrefs.SetInt(PREF_KEY_UPDATE_NUMBER, updateNumber);
        }

        [ContextMenu("Clean info")]
        void CleanInfo()
        {
            PlayerPrefs.DeleteKey(PREF_KEY_UPDATE_NUMBER);
            Debug.Log("Updates info cleaned");
        }

    }
}
