/*
 * Holds one dictionary row: an ID and a list pairing each SystemLanguage with its translated
 * string, which GetWord searches in order.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Contains all localized string which are corresponsing for one ID.
/// Need for localization dictionary.
/// </summary>
public struct LocalizationValue
{
    public LocalizationValue(SystemLanguage _language, string _value)
    {
        language = _language;
        value = _value;
    }

    public SystemLanguage language;
    public string value;
}

public struct LocalizationEntry
{
    public string ID;
    public List<LocalizationValue> values;

    public bool isEmpty { get { return values.Count == 0; } }

    /// <summary>
    /// Built anew on each access, with ID "EMPTY" and a single English value, so its isEmpty is
    /// false.
    /// </summary>
    public static LocalizationEntry empty {

        get
        {
            LocalizationEntry result = new LocalizationEntry();
            result.ID = "EMPTY";
            var values = new List<LocalizationValue>();
            values.Add(new LocalizationValue(SystemLanguage.English, "EMPTY"));
            result.values = values;
            return result;
        }
    }

    public string GetWord(SystemLanguage language)
    {
        foreach (var value in values)
        {
            if (language == value.language)
            {
                return value.value;
            }
        }

        // Marks a missing translation. For example, ID "title" with no French value gives
        // "title_EMPTY".
        return ID + "_EMPTY";
    }
}
