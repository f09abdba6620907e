/*
 * Main menu screen that routes the start button. Without a recorded consent agreement it shows the
 * consent screen. With one, it loads either the home scene or the tutorial, based on a completion
 * flag read once in Start. It also opens settings and two external pages.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuScreen : UiScreen
{
    public static MainMenuScreen inst;

    private const string TUTOR = "TUTOR_COMPLETE";

    private bool isTutorialComplete;

    void Awake()
    {
        inst = this;
    }

    private void Start()
    {
        Initialize();
    }

    private void Initialize()
    {
        // The flag is cached here, so later changes to the stored value are not seen until
        // Initialize runs again.
        isTutorialComplete = Loader.LoadBool("TUTOR_COMPLETE", false);
    }

    public void settingsBtnClick()
    {
        SettingsScreen.inst.Show();
    }

    public void startBtnClick()
    {
        TryToShowGDPRAgreement();
    }

    public void TryToShowGDPRAgreement()
    {
        // GDPRScreen.didAgreement is a static flag, so it is checked each time start is pressed,
        // not cached.
        if(GDPRScreen.didAgreement)
        {
            LoadNextScene();
            return;
        }

        GDPRScreen.instance.Show();
    }

    private void LoadNextScene()
    {
        string sceneName = GetNextSceneName();
        LoadingScreen.instance.LoadScene(sceneName);
    }

    private string GetNextSceneName()
    {
        // A stored true sends the player to "04 HOME". False, including the default when nothing
        // is stored, sends them to "Tutorial".
        switch (isTutorialComplete)
        {
            case true:
                return "04 HOME";
            default:
                return "Tutorial";
        }
    }

    public void twitterBtnClick()
    {
        Application.OpenURL("https://twitter.com/example_studio");
    }

    public void instagramBtnClick()
    {
        Application.OpenURL("https://www.instagram.com/example_artist/");
    }

    [ContextMenu("Reset tutorial info")]
    private void ResetTutorialInfo()
    {
        // Editor context-menu helper. It removes the PlayerPrefs key named by TUTOR, the same
        // string Initialize passes to Loader, but it does not clear the cached isTutorialComplete.
        PlayerPrefs.DeleteKey(TUTOR);
        Debug.Log("Tutorial info resetted.");
    }
}
