/*
 * Writes translated strings into UI Text components, one per ID in fields. It translates at once
 * on enable if the dictionary is ready, and listens for OnLanguageDataUpdated only while enabled,
 * so a disabled object refreshes on its next enable.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls changing language on UI gameobjects and sets translated values for objects.
/// </summary>
public class LocalizedObject : MonoBehaviour
{
    [System.Serializable]
    public struct LocalizedField
    {
        public string ID;
        public Text localizedTextField;
    }

    public LocalizedField[] fields;

    void OnEnable()
    {
        if (LocalizationDictionary.isInitialized)
        {
            Translate();
        }

        LocalizationDictionary.OnLanguageDataUpdated += Translate;
    }

    void OnDisable()
    {
        LocalizationDictionary.OnLanguageDataUpdated -= Translate;
    }

    void Translate()
    {
        foreach (var field in fields)
        {
            field.localizedTextField.text = LocalizationDictionary.GetWords(field.ID);
        }
    }
}
