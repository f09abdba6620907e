/*
 * Fetches a spreadsheet as CSV text and turns that text into LocalizationEntry rows.
 * DownloadSpreadsheet starts the DownloadAsync coroutine, which polls the request each frame
 * against a time limit and reports through OnSpreadsheetDownloaded. An empty text in the response
 * marks failure, whether from a timeout or an empty reply. GetEntriesFromDownloadedText reads the
 * first row as column headers, which LocalizationProperties maps to languages. It then pairs each
 * later row's cells with those languages by position, using the first cell as the ID.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Controls all text parsing.
/// </summary>
public class LocalizationParser : MonoBehaviour
{
    public delegate void SpreadsheetDownloaded(GoogleSpreadsheetResponse downloadedData);
    public static event SpreadsheetDownloaded OnSpreadsheetDownloaded;

    [Space(6)]
    public bool isDebug;
    public float maxResponceTime = 5f;

    string spreadsheetTitle;
    WWW webRequest;

    /// <summary>
    /// Downloads the spreadsheet from a server.
    /// </summary>
    /// <param name="_spreadsheetTitle">Key from URL which corresponds to required spreadsheet.</param>
    public void DownloadSpreadsheet(string _spreadsheetTitle)
    {
        if(LocalizationDictionary.isInitialized)                //Do not allow to rebuild dictionary if it already initizalized.
            return;
        spreadsheetTitle = _spreadsheetTitle;
        StartCoroutine("DownloadAsync");
    }

    public static string GetSpreadsheetURL(string _spreadsheetTitle)
    {
        // Builds the Google Sheets query address that returns the sheet identified by
        // _spreadsheetTitle as CSV.
        return @"https://docs.google.com/spreadsheets/d/" + _spreadsheetTitle + @"/gviz/tq?tqx=out:csv";
    }

    IEnumerator DownloadAsync()
    {
        var timer = 0f;
        webRequest = new WWW(GetSpreadsheetURL(spreadsheetTitle));

        while (webRequest.isDone == false)
        {
            // The timer advances only while the request is pending. Once it passes
            // maxResponceTime, the request is disposed and failure is reported.
            timer = CheckAndGetResponceTime(timer);
            yield return null;
        }

        if(string.IsNullOrEmpty(webRequest.text))
        {
            BreakDownloading();
            yield break;
        }

        var response = new GoogleSpreadsheetResponse() { text = webRequest.text };
        NotifyAboutDownloaded(response);
    }

    private float CheckAndGetResponceTime(float _timer)
    {
        // Time.deltaTime is summed once per frame, so the default limit of 5 seconds at 60 frames
        // per second is about 300 polls.
        var result = _timer + Time.deltaTime;

        if (result >= maxResponceTime)
        {
            webRequest.Dispose();
            BreakDownloading();
        }

        return result;
    }

    void BreakDownloading()
    {
        // Stopping by name works only because the coroutine was started with the same string.
        StopCoroutine("DownloadAsync");
        var response = new GoogleSpreadsheetResponse() { text = "" };
        Logger.Log(isDebug, "Download stopped. Downloaded string is empty");
        NotifyAboutDownloaded(response);
    }

    void NotifyAboutDownloaded(GoogleSpreadsheetResponse downloadedData)
    {
        if (OnSpreadsheetDownloaded != null)
        {
            OnSpreadsheetDownloaded(downloadedData);
        }
    }

    /// <summary>
    /// Gets the localization entries from spreadsheet arrays which sends when texts downloaded.
    /// </summary>
    /// <returns>The entries from spreadsheet array.</returns>
    /// <param name="downloadedText">Downloaded text from google spreadsheet file.</param>
    public static LocalizationEntry[] GetEntriesFromDownloadedText(string downloadedText)
    {
        var rows = downloadedText.Split('\n');

        // An empty text or one with no line break has at most one row and so no data, giving an
        // empty array.
        if (IsLanguagesRowsEmpty(rows))
            return new LocalizationEntry[0];

        var languagesRawRow = rows[0];
        rows = DeleteHeaderFromArray(rows);
        // Sized from the rows after the header, so a trailing newline adds one more slot, which
        // parses as the EMPTY placeholder.
        var entries = GetInitializedEntries(rows.Length);
        // If the header row splits into the cells id, ENG and RUS, the first cell is dropped and
        // the default table gives English, Russian. A header the table does not know also becomes
        // English.
        var languages = GetLanguagesArray(languagesRawRow);

        for (int i = 0; i < rows.Length; i++)
        {
            entries[i] = ParseLineAndGetEntry(languages, rows[i]);
        }

        return entries;
    }

    static bool IsLanguagesRowsEmpty(string[] languagesRows)
    {
        return languagesRows.Length <= 1;
    }

    private static string[] DeleteHeaderFromArray(string[] rowsForUpdating)
    {
        return rowsForUpdating.Skip(1).ToArray();
    }

    private static LocalizationEntry[] GetInitializedEntries(int length)
    {
        var result = new LocalizationEntry[length];

        for (int i = 0; i < length; i++)
            result[i] = new LocalizationEntry();

        return result;
    }

    private static SystemLanguage[] GetLanguagesArray(string header)
    {
        var words = TextParser.ParseCSVRowByQuotes(header);
        words = DeleteHeaderFromArray(words);
        var languages = new SystemLanguage[words.Length];
        for (int i = 0; i < words.Length; i++)
        {
            languages[i] = LocalizationProperties.GetLanguageByHeader(words[i]);
        }

        return languages;
    }

    static LocalizationEntry ParseLineAndGetEntry(SystemLanguage[] languages, string languageRow)
    {
        var words = TextParser.ParseCSVRowByQuotes(languageRow);

        // A row needs an ID plus at least one value, so a blank line fails here and logs an error.
        if (CountOfWordsIsToSmall(words))
            return LocalizationEntry.empty;

        var id = words[0];
        words = DeleteHeaderFromArray(words);

        // Values must match the header's languages one for one. A row with a missing or extra cell
        // is replaced by the placeholder rather than partly filled.
        if (CountOfWordsNotEqualCountOfLanguages(languages, words))
            return LocalizationEntry.empty;

        return FillAndGetEntry(languages, id, words);
    }

    private static bool CountOfWordsIsToSmall(string[] wordsArray)
    {
        if (wordsArray.Length > 1)
            return false;

        Debug.LogError("The line does not contain any values");
        return true;
    }

    private static bool CountOfWordsNotEqualCountOfLanguages(SystemLanguage[] languages, string[] words)
    {
        if (words.Length == languages.Length)
            return false;

        Debug.LogError("Count of words does not equal count of languages. Languages: " + languages.Length + ", words: " + words.Length);
        return true;
    }

    private static LocalizationEntry FillAndGetEntry(SystemLanguage[] languages, string id, string[] values)
    {
        var entry = new LocalizationEntry();
        entry.ID = id;
        entry.values = new System.Collections.Generic.List<LocalizationValue>();

        // Pairs by position. With languages English and Russian and a row of hi, Hello, Privet,
        // the entry gets ID hi, English Hello and Russian Privet.
        for (int i = 0; i < values.Length; i++)
        {
            LocalizationValue newValue;
            newValue.language = languages[i];
            newValue.value = values[i];
            entry.values.Add(newValue);
        }

        return entry;
    }
}
