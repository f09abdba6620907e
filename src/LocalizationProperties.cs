/*
 * Owns the current language choice and the table that maps spreadsheet column headers to
 * languages. The first instance to run Awake becomes the singleton. It either takes the system
 * language, when useSystemLanguageByDefault is set and nothing is saved, or reads the saved
 * language name from PlayerPrefs. The static accessors return English and log an error while no
 * instance exists. SetLanguage limits the choice to languages present in the table, saves it, and
 * has LocalizationDictionary raise its update event so displayed text is refreshed.
 */
using System;
using UnityEngine;

/// <summary>
/// Controls all user settings for localization dictionary and display.
/// </summary>
public class LocalizationProperties : MonoBehaviour {

    public static LocalizationProperties instance;
    /// <summary>
    /// Each read logs an error while no instance exists, so calls made before this Awake show in
    /// the console.
    /// </summary>
    public static bool isInitialized { get { return IsInitialized(); } }
    /// <summary>
    /// Gets the current language.
    /// </summary>
    /// <value>The current language. English if LocalizationProperties is not initialized yet.</value>
    public static SystemLanguage currentLanguage { get { return isInitialized ? instance.language : SystemLanguage.English; } }

    public LanguageHeaderCorrelation[] languageHeaderCorrelations;
    [Space(6)]
    public bool useSystemLanguageByDefault;
    SystemLanguage language;

    const string PREF_KEY_LANGUAGE = "LANGUAGE";

    /// <summary>
    /// Matches headers exactly, including case. An unknown header, or a call made before the
    /// instance exists, yields English.
    /// </summary>
    public static SystemLanguage GetLanguageByHeader(string header)
    {
        if (!isInitialized) {
            return SystemLanguage.English;
        }

        foreach (var correlation in instance.languageHeaderCorrelations) {

            if (correlation.header.Equals(header)) {
                return correlation.language;
            }
        }

        return SystemLanguage.English;
    }

    static bool IsInitialized()
    {
        if (instance != null)
        {
            return true;
        }

        Debug.LogError("Singleton of LocalizationProperties was not created yet");
        return false;
    }

    void Awake()
    {
        if (!CreateSingleton())
        {
            return;
        }

        // A saved choice wins over the system language, which is used only when nothing is saved
        // and is then saved at once.
        if (useSystemLanguageByDefault && IsLanguageNotSaved())
        {
            SetDefaultLanguage();
        }
        else
        {
            Load();
        }
    }

    bool CreateSingleton()
    {
        if(instance != null)
        {
            // Only this component is removed, and Awake returns early, so the duplicate never
            // loads or saves.
            Destroy(this);
            return false;
        }

        instance = this;
        return true;
    }

    bool IsLanguageNotSaved()
    {
        return !PlayerPrefs.HasKey(PREF_KEY_LANGUAGE);
    }

    void SetDefaultLanguage()
    {
        language = GetSystemLanguageIfPossible();
        Save();
    }

    void Load()
    {
        if (!PlayerPrefs.HasKey(PREF_KEY_LANGUAGE))
        {
            PlayerPrefs.SetString(PREF_KEY_LANGUAGE, SystemLanguage.English.ToString());
        }

        string langString = PlayerPrefs.GetString(PREF_KEY_LANGUAGE);
        // The pref holds an enum name written by Save. A string that names no SystemLanguage
        // member makes Enum.Parse throw.
        language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), langString);
    }

    void OnValidate()
    {
        // Runs in the editor when values change and fills the default eight-entry table only if
        // none exists yet.
        if (languageHeaderCorrelations == null)
        {
            LoadDefaultProperties();
        }
    }

    void LoadDefaultProperties()
    {
        languageHeaderCorrelations = new LanguageHeaderCorrelation[8];
        languageHeaderCorrelations[0].header = "ENG";
        languageHeaderCorrelations[0].language = SystemLanguage.English;
        languageHeaderCorrelations[1].header = "RUS";
        languageHeaderCorrelations[1].language = SystemLanguage.Russian;
        languageHeaderCorrelations[2].header = "CHN";
        languageHeaderCorrelations[2].language = SystemLanguage.Chinese;
        languageHeaderCorrelations[3].header = "KOR";
        languageHeaderCorrelations[3].language = SystemLanguage.Korean;
        languageHeaderCorrelations[4].header = "JPN";
        languageHeaderCorrelations[4].language = SystemLanguage.Japanese;
        languageHeaderCorrelations[5].header = "ESP";
        languageHeaderCorrelations[5].language = SystemLanguage.Spanish;
        languageHeaderCorrelations[6].header = "FRA";
        languageHeaderCorrelations[6].language = SystemLanguage.French;
        languageHeaderCorrelations[7].header = "GER";
        languageHeaderCorrelations[7].language = SystemLanguage.German;
    }

    SystemLanguage GetSystemLanguageIfPossible()
    {
        var result = Application.systemLanguage;
        // The two Chinese variants are folded into Chinese because the default table lists only
        // Chinese. For example, ChineseTraditional becomes Chinese and is kept, while Italian,
        // absent from the default table, becomes English.
        if (result == SystemLanguage.ChineseSimplified || result == SystemLanguage.ChineseTraditional)
        {
            result = SystemLanguage.Chinese;
        }
        result = GetAvailableLanguageFromList(result);
        return result;
    }

    /// <summary>
    /// Sets the language. If required language does not exist,
    /// English is set instead.
    /// </summary>
    /// <param name="_language">Required language.</param>
    public void SetLanguage(SystemLanguage _language)
    {
        language = GetAvailableLanguageFromList(_language);
        Save();
        LocalizationDictionary.NotifyAboutLanguageChanging();
    }


    SystemLanguage GetAvailableLanguageFromList(SystemLanguage curSystemLanguage)
    {
        foreach (var headerCorrelation in languageHeaderCorrelations)
        {
            if (curSystemLanguage.Equals(headerCorrelation.language))
            {
                return curSystemLanguage;
            }
        }

        return SystemLanguage.English;
    }

    void Save()
    {
        // Writes the name rather than the number, matching the Enum.Parse in Load.
        PlayerPrefs.SetString(PREF_KEY_LANGUAGE, language.ToString());
    }

    /// <summary>
    /// With the key deleted, the next Awake treats the language as unsaved.
    /// </summary>
    public static void ResetSettings()
    {
        PlayerPrefs.DeleteKey(PREF_KEY_LANGUAGE);
        Debug.Log("NOTE: Language settings resetted");
    }

    [ContextMenu("Reset properties")]
    void ResetProperties()
    {
        PlayerPrefs.DeleteKey(PREF_KEY_LANGUAGE);
    }
}
