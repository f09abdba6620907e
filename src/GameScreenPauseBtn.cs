/*
 * Each time it is enabled, chooses which corner button to show from the active scene name. The
 * settings button appears in the home scene and the pause button elsewhere, and neither appears in
 * the tutorial.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameScreenPauseBtn : MonoBehaviour
{
    public GameObject pauseBtn;
    public GameObject settingsBtn;

    ScreenGamePlay gameScreen;

    private void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        gameScreen = GetComponentInParent<ScreenGamePlay>();
    }

    /// <summary>
    /// Runs on every enable, so the buttons follow the current scene each time the screen
    /// reappears.
    /// </summary>
    private void OnEnable()
    {
        IdentifyBtnType();
    }

    private void IdentifyBtnType()
    {
        IsItHomeScene();
        bool isItHomeScene = IsItHomeScene();
        bool isItNotHomeScene = !isItHomeScene;
        bool isItNotTutorial = IsItNotTutorial();

        settingsBtn.SetActive(isItHomeScene && isItNotTutorial);
        pauseBtn.SetActive(isItNotHomeScene && isItNotTutorial);
    }

    private bool IsItHomeScene()
    {
        return SceneManager.GetActiveScene().name == "04 HOME";
    }

    private bool IsItNotTutorial()
    {
        return SceneManager.GetActiveScene().name != "Tutorial";
    }
}
