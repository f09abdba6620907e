/*
 * Pairs a column header of the localization table with its language. A struct, so a new array
 * of them can be filled field by field.
 */
using UnityEngine;

[System.Serializable]
public struct LanguageHeaderCorrelation
{
    public string header;
    public SystemLanguage language;
}
