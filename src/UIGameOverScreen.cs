/*
 * On OK, reloads the current scene through the loading screen, resets the time scale to 1 and
 * hides this panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIGameOverScreen : UIElement
{
    public void OnOkBtnClick()
    {
        string sceneName = SceneManager.GetActiveScene().name;
        LoadingScreen.instance.LoadScene(sceneName);
        Time.timeScale = 1f;
        Hide();
    }
}
