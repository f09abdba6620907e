/*
 * Holds the table of LocalizationEntry rows for the game and answers string lookups by ID in the
 * current language. Start either asks the LocalizationParser on the same object to download a
 * spreadsheet by its title and waits for its OnSpreadsheetDownloaded event, or builds the table
 * from the offlineDictionary text asset. A failed download also falls back to that asset. Building
 * the table raises OnLocalizatorInitialized, then OnLanguageDataUpdated, which makes
 * LocalizedObject components rewrite their text. The language itself comes from
 * LocalizationProperties.
 */
using System.IO;
using System.Net;
using UnityEngine;

/// <summary>
/// Dictionary of localized components. Can be downloaded from google spreadsheets.
/// </summary>
[RequireComponent (typeof(LocalizationProperties))]
[RequireComponent (typeof (LocalizationParser))]
public class LocalizationDictionary : MonoBehaviour
{
    public delegate void LocalizatorInitialized();
    public delegate void LanguageDataUpdated();
    /// <summary>
    /// When localizator will be initialized event calls.
    /// </summary>
    public static event LocalizatorInitialized OnLocalizatorInitialized;
    /// <summary>
    /// When language changes event calls.
    /// </summary>
    public static event LanguageDataUpdated OnLanguageDataUpdated;

    public static LocalizationDictionary instance;
    /// <summary>
    /// True as soon as entries has been assigned, even when parsing produced zero entries.
    /// </summary>
    public static bool isInitialized { get { return instance != null && instance.entries != null; } }

    /// <summary>
    /// Use it to determine title of spreadsheet that connects as current google spreadsheet document.
    /// </summary>
    public string onlineSpreadsheetTitle;
    /// <summary>
    /// Use it to determine text asset wich contains downloaded google spreadsheet text.
    /// This text asset uses when there is no internet connecting.
    /// </summary>
    public TextAsset offlineDictionary;
    public string offlineSpreadsheetPathCSV;
    public bool onlineGoogleSpreadsheetDictionary;
    public bool isDebug;

    LocalizationEntry[] entries;
    SystemLanguage[] languages;
    LocalizationProperties localizationProperties;
    LocalizationParser spreadsheetParser;

    void Awake()
    {
        CreateSingleton();
    }

    void CreateSingleton()
    {
        // Each new component overwrites the static reference, so the last one to run Awake serves
        // all static calls.
        instance = this;
    }

    void Start()
    {
        Initialize();
        CheckOfflineSpreadsheet();

        if (onlineGoogleSpreadsheetDictionary)
            SignOnDownloadingSpreadsheet();
        else
            SetupDictionaryOffline();
    }

    /// <summary>
    /// Gets the components.
    /// </summary>
    void Initialize()
    {

        localizationProperties = GetComponent<LocalizationProperties>();
        spreadsheetParser = GetComponent<LocalizationParser>();
    }

    void CheckOfflineSpreadsheet()
    {
        // Only logs. The runtime path reads the offlineDictionary asset, while this file path is
        // used by the editor download and the file helpers.
        if(string.IsNullOrEmpty(offlineSpreadsheetPathCSV))
        {
            Debug.LogError("Offline spreadsheet path is NULL");
        }
    }

    #region spreadsheetDownloading
    void SignOnDownloadingSpreadsheet()
    {
        spreadsheetParser.DownloadSpreadsheet(onlineSpreadsheetTitle);
        // The handler removes itself on its first call, so one response is processed once.
        LocalizationParser.OnSpreadsheetDownloaded += OnGoogleSpreadsheetDownloaded;
    }

    void OnGoogleSpreadsheetDownloaded(GoogleSpreadsheetResponse response)
    {
        UnsignOnGoogleDownloaingSpreadsheet();
        LogDownloadingInfo(response);

        // error is true for null or empty text, which is what LocalizationParser sends on timeout
        // or on an empty reply.
        if (response.error)
        {
            SetupDictionaryOffline();
        }
        else
        {
            MakeDictionaryEntriesFromText(response.text);
            NotifyAboutLanguageChanging();
        }
    }

    void UnsignOnGoogleDownloaingSpreadsheet()
    {
        LocalizationParser.OnSpreadsheetDownloaded -= OnGoogleSpreadsheetDownloaded;
    }

    void OnDestroy()
    {
        UnsignOnGoogleDownloaingSpreadsheet();
    }

    private void LogDownloadingInfo(GoogleSpreadsheetResponse response)
    {
        Logger.Log(isDebug, "Google response: error = " + response.error.ToString() + ", text = " + response.text);
    }
    #endregion

    #region localizatorSetting

    void SetupDictionaryOffline()
    {
        MakeDictionaryEntriesFromText(offlineDictionary.text);
        NotifyAboutLanguageChanging();
    }

    string ReadOfflineFile()
    {
        StreamReader sr = new StreamReader(offlineSpreadsheetPathCSV);
        string data = sr.ReadToEnd();
        sr.Close();
        return data;
    }

    /// <summary>
    /// Updates the offline dictionary. For editor use.
    /// </summary>
    /// <param name="text">Text.</param>
    void UpdateOfflineDictionary(string text)
    {
        // false opens the file for overwrite, so the previous contents are replaced rather than
        // appended to.
        StreamWriter sr = new StreamWriter(offlineSpreadsheetPathCSV, false);
        sr.Write(text);
        sr.Close();
        Debug.Log("Offline dictionary updated");

    }

    void MakeDictionaryEntriesFromText(string text)
    {
        // Each row after the header yields an entry, including malformed or blank rows, which come
        // back as the EMPTY placeholder entry.
        entries = LocalizationParser.GetEntriesFromDownloadedText(text);
        NotifyAboutInitializingLocalizator();
        Logger.Log(isDebug, "Dictionary created. Lenght = " + entries.Length);
    }

    static void NotifyAboutInitializingLocalizator()
    {
        if (OnLocalizatorInitialized != null)
        {
            OnLocalizatorInitialized();
        }
    }

    public static void NotifyAboutLanguageChanging()
    {
        if (OnLanguageDataUpdated != null)
        {
            OnLanguageDataUpdated();
        }
    }
    #endregion

    /// <summary>
    /// Gets the localized words.
    /// </summary>
    /// <returns>The words.</returns>
    /// <param name="id">Localization identifier.</param>
    public static string GetWords(string id)
    {
        // Before any table exists, callers get this marker string instead of a lookup on a null
        // array.
        if (!isInitialized)
        {
            return "NOT_INITIALIZED";
        }

        // Unknown IDs fall through to LocalizationEntry.empty. With English current this yields
        // "EMPTY". With any other language that entry has no match, so the result is
        // "EMPTY_EMPTY".
        return FindLocalizationEntry(id).GetWord(LocalizationProperties.currentLanguage);
    }

    static LocalizationEntry FindLocalizationEntry(string id)
    {
        // Linear scan, and the first entry with a matching ID wins.
        foreach (var entry in instance.entries)
        {
            if (entry.ID.Equals(id))
            {
                return entry;
            }
        }

        return LocalizationEntry.empty;
    }

    public static void SetLanguage(SystemLanguage newLanguage)
    {
        // Ignored outside play mode. Otherwise LocalizationProperties checks the choice, saves it
        // and broadcasts the update.
        if (Application.isPlaying == false)
        {
            return;
        }

        LocalizationProperties.instance.SetLanguage(newLanguage);
    }

    [ContextMenu("Reset language settings")]
    void ResetLanguageSettings()
    {
        LocalizationProperties.ResetSettings();
    }

    [ContextMenu("Update dictionary")]
    public void DownloadSpreadsheetEditorMode()
    {
        using WebClient client = new WebClient();
        // Runs synchronously and blocks until the whole CSV is read. The text then replaces the
        // file at offlineSpreadsheetPathCSV, not the offlineDictionary asset in memory.
        string url = LocalizationParser.GetSpreadsheetURL(onlineSpreadsheetTitle);
        using Stream stream = client.OpenRead(url);
        using StreamReader sr = new StreamReader(stream);
        string text = sr.ReadToEnd();
        UpdateOfflineDictionary(text);
        stream.Close();
        sr.Close();
    }
}
