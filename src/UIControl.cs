/*
 * Keeps the first instance as the global UIControl, and later instances remove only their own
 * component; isInitialized reports whether an instance exists.
 */
using UnityEngine;

public class UIControl : MonoBehaviour
{
    public static UIControl instance;
    public static bool isInitialized => instance != null;

    public UIElement uiGamePad;

    private void Awake()
    {
        CreateSingleton();
    }

    private void CreateSingleton()
    {
        if (instance == null)
            instance = this;
        else
            Destroy(this);
    }
}
