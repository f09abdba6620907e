using UnityEngine;

/// <summary>
/// Uses for Uinty Events in Inspector UI. Allows users to set language.
/// </summary>
public class LocalizedObjectTester : LocalizedObject
{
    public void SetLanguage(SystemLanguage language)
    {
        LocalizationDictionary.SetLanguage(language);
    }
}
