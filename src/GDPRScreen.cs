/*
 * Consent screen that keeps agreement in player prefs. Initialize sets the singleton and loads the
 * stored flag, and the link button opens the configured url. OK stores agreement as 1, hides the
 * screen and starts the game through the main menu.
 */
using UnityEngine;
public class GDPRScreen : UiScreen 
{
    public static GDPRScreen instance;
    public string url;

    #region Constants
    const string PREF_KEY_GDPR_AGREE = "GDPR_AGREE";
    #endregion

    /// <summary>
    /// Static, so other code can read the flag without a reference to the screen; it is valid only
    /// after Initialize.
    /// </summary>
    public static bool didAgreement { get; private set; }

    public void Initialize()
    {
        CreateSingleton();
        didAgreement = DidAgreement();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    private bool DidAgreement()
    {
        return Loader.LoadBool(PREF_KEY_GDPR_AGREE, false);
    }

    public void OnLinkBtnClick()
    {
        Application.OpenURL(url);
    }

    public void OnOkBtnClick()
    {
        didAgreement = true;

        Save();

        Hide();

        MainMenuScreen.inst.startBtnClick();
    }

    private void Save()
    {
        PlayerPrefs.SetInt(PREF_KEY_GDPR_AGREE, 1);
    }

    [ContextMenu("Reset agreement")]
    void Reset()
    {
        PlayerPrefs.DeleteKey(PREF_KEY_GDPR_AGREE);
        Debug.Log("GDPR Agreement resetted");
    }
}
