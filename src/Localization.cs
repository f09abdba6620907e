/*
 * Keeps one language choice and a table of translated strings read from nine-column CSV text, and
 * answers lookups by row ID. Awake picks the language from the saved "Language" integer, or from
 * the system language when nothing is saved and systemLanguageDefault is set. It then loads the
 * CSV, either by coroutine from serverDictionaryURL or directly from localizatorFile. Parsed rows
 * pass through the temporary Localizator lists into the static langWords array, after which
 * OnLanguageChanged is raised so listeners can refresh. Update watches the language field and, on
 * any change, raises the same event and saves the choice.
 */
using System.Collections;
using UnityEngine;

public class Localization : MonoBehaviour
{
    [Tooltip("Check this if you want use online dictionary from your server.")]
    public bool onlineDictionary = true;
    [Tooltip("Set URL of your *.CSV file here.")]
    public string serverDictionaryURL = "";

    [Tooltip("Use this parameter to change game language")]
    public Language language;

    [Tooltip("Check this if you want use system language by default.")]
    [Space(6)]
    public bool systemLanguageDefault = true;
    [Tooltip("Set *.CSV file here, it will use offline.")]
    public TextAsset localizatorFile;

    public delegate void LanguageChangedEvent();
    public static event LanguageChangedEvent OnLanguageChanged;
    /// <summary>
    /// Set to the first component that runs Awake, and later copies destroy themselves. GetWord
    /// reads the language from this instance, not from the component it is called on.
    /// </summary>
    public static Localization instance;

    Localizator localizator = new Localizator();    // Reference to Localizator class.
    /// <summary>
    /// Static, so the loaded table is shared by every component. Each row's words list is indexed
    /// by the integer value of Language.
    /// </summary>
    static Word[] langWords;    // Array of Word class.
    /// <summary>
    /// Last language Update has seen. A mismatch with language means it was changed since the
    /// previous frame.
    /// </summary>
    Language oldLang;
    bool isDebug;
    /// <summary>
    /// Set by Load as soon as loading begins, so GetWord does not start a second load while the
    /// download is still running and langWords is still null.
    /// </summary>
    bool isInitialized;

    void Awake()
    {
        isInitialized = false;
        CreateSingleton();
        // -1 means no saved choice, so any stored value of 0 or more wins over both the Inspector
        // value and the system language.
        int langPr = PlayerPrefs.GetInt("Language", -1);
        if (langPr >= 0)
        {
            language = (Language)langPr;
        }
        else
        {
            if (systemLanguageDefault)
            {
                DefineSystemLang();
            }
        }

        // Synced before loading so the first Update does not treat the startup choice as a change
        // and save it.
        oldLang = language;
        Load();
    }

    /// <summary>
    /// Maps the platform language onto the Language enum. The three Chinese variants share one
    /// entry, and any language without a column falls back to English.
    /// </summary>
    void DefineSystemLang()
    {
        SystemLanguage sysLang = Application.systemLanguage;
        switch (sysLang)
        {
            case SystemLanguage.English:
                language = Language.English;
                break;
            case SystemLanguage.Russian:
                language = Language.Russuan;
                break;
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                language = Language.Chinese;
                break;
            case SystemLanguage.Korean:
                language = Language.Korean;
                break;
            case SystemLanguage.Japanese:
                language = Language.Japanese;
                break;
            case SystemLanguage.Spanish:
                language = Language.Spanish;
                break;
            case SystemLanguage.French:
                language = Language.French;
                break;
            case SystemLanguage.German:
                language = Language.German;
                break;
            default:
                language = Language.English;
                break;
        }
    }

    void CreateSingleton()
    {
        if(instance == null)
        {
            instance = this;
        }else
        {
            Destroy(this);
        }
    }

    void Load()
    {          
        if (onlineDictionary)
        {
            // Started by name, so only the same string can stop it. langWords stays null until the
            // request finishes.
            StartCoroutine("LoadFromServer");
        }else{
            ParseText(localizatorFile.text);
        }
        isInitialized = true;
    }
     
    public void Save() {
        // Stored as the enum's integer, matching what Awake reads back.
        PlayerPrefs.SetInt ("Language", (int)language);       
	}

    // Coroutine load dictionary data from URL.
    IEnumerator LoadFromServer()
    {
        WWW spreadsheetFile = new WWW(serverDictionaryURL);
        yield return spreadsheetFile;
        // An empty response counts as a failed connection, and the bundled localizatorFile is
        // parsed instead.
        if (spreadsheetFile.text == null || spreadsheetFile.text == "")
        {
            Log("Connection failed, try to read local dictionary.");
            ParseText(localizatorFile.text);
            yield break;
        }
        else
        {
            Log("Online dictionary was loaded.");
            ParseText(spreadsheetFile.text);
        }
    }

    // Separate string data.
    public void ParseText(string text)
    {
        string[] lines = text.Split('\n');  // Create array of strings separated by 'new string' parameter.
        // Fresh lists on every parse, so a second parse replaces the table rather than appending
        // to it.
        InitLocalizator();

        // Starts at 1 to skip the header row. A row with nine comma-separated fields becomes one
        // entry. Values cannot hold commas, since a comma inside a value raises the field count
        // above nine and the row is dropped.
        for (int l = 1; l < lines.Length; l++)  // Enumerate each string and separate them by ',' parameter.
        {
            // TrimEnd removes the carriage return left by Windows line endings, which would
            // otherwise stay on the last (German) value and make the count check still pass.
            string[] words = lines[l].TrimEnd('\r').Split(','); //separate words in line
            if(words.Length != 9)   // Last row is always null, skip that and any row with a wrong column count.
            {
                continue;
            }
            localizator.ID.Add(words[0]);
            localizator.ENG.Add(words[1]);
            localizator.RUS.Add(words[2]);
            localizator.CHN.Add(words[3]);
            localizator.KOR.Add(words[4]);
            localizator.JPN.Add(words[5]);
            localizator.ESP.Add(words[6]);
            localizator.FRA.Add(words[7]);
            localizator.GER.Add(words[8]);
        }
        ParseLocalizator();
    }

    // Convert temp-localizator class into data for dictionary.
    void ParseLocalizator()
    {
        // Only logs. With no rows the method carries on, leaves langWords as a zero-length array
        // and still raises the event, so GetWord then returns every ID unchanged.
        if(localizator == null || localizator.ID.Count == 0)
        {
            Log("Dictionary is Empty");
        }
        int count = localizator.ID.Count;
        langWords = new Word[count];    // Create new array of words with count size.
        for (int i = 0; i < count; i++) // Translate temp-localizator data into LangWords.
        {
            langWords[i] = new Word();
            langWords[i].ID = localizator.ID[i];
            // The order of adds fixes the index of each language: 0 ENG, 1 RUS, 2 CHN, 3 KOR, 4
            // JPN, 5 ESP, 6 FRA, 7 GER. The Language enum's values must follow the same order for
            // GetWord to pick the right column.
            langWords[i].words.Add(localizator.ENG[i]);
            langWords[i].words.Add(localizator.RUS[i]);
            langWords[i].words.Add(localizator.CHN[i]);
            langWords[i].words.Add(localizator.KOR[i]);
            langWords[i].words.Add(localizator.JPN[i]);
            langWords[i].words.Add(localizator.ESP[i]);
            langWords[i].words.Add(localizator.FRA[i]);
            langWords[i].words.Add(localizator.GER[i]);
        }

        if (OnLanguageChanged != null)
        {
            OnLanguageChanged();
        }
    }

    // Initialize dictionary temp-localizator. Its helps to build dictionary data.
    void InitLocalizator()
    {
        localizator.ID = new System.Collections.Generic.List<string>();
        localizator.ENG = new System.Collections.Generic.List<string>();
        localizator.RUS = new System.Collections.Generic.List<string>();
        localizator.CHN = new System.Collections.Generic.List<string>();
        localizator.KOR = new System.Collections.Generic.List<string>();
        localizator.JPN = new System.Collections.Generic.List<string>();
        localizator.ESP = new System.Collections.Generic.List<string>();
        localizator.FRA = new System.Collections.Generic.List<string>();
        localizator.GER = new System.Collections.Generic.List<string>();
    }

    // Return translated word by ID.
    public string GetWord(string ID)
    {
        // Lets a caller that runs before this component's Awake trigger the load itself.
        if(langWords == null && !isInitialized)
        {
            Load();
        }
        int count = langWords != null ? langWords.Length : 0;    // Still null while the online dictionary downloads.
        for (int i = 0; i < count; i++) {
			// Linear scan, and with duplicate IDs the first row wins.
			if (ID == langWords [i].ID) {
				return langWords [i].words [(int)instance.language];
			}
		}
        Debug.Log("There is no lines with ID " + ID);
        return ID;  // Return ID key if not found line.     
    }

    void Update()
    {
        // Polled each frame, so a change made in the Inspector or by assigning language directly
        // is picked up within one frame, broadcast, and written to PlayerPrefs.
        if (oldLang != language)
        {
            oldLang = language;
            if(OnLanguageChanged != null)
            {
                OnLanguageChanged();
            }
            Save();
        }
    }

    void Log(string line)
    {
        if (isDebug)
        {
            Debug.Log(line);
        }
    }
}
