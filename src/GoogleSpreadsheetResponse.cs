using UnityEngine;

/// <summary>
/// Controls response from google spreadsheets after downloading.
/// </summary>
public struct GoogleSpreadsheetResponse
{
    public bool error { get { return string.IsNullOrEmpty(text); } }
    public string text;
}
