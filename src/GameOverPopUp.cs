/*
 * Base game over popup with buttons for the home scene, the main menu and restarting the floor.
 * The home and menu handlers unpause before loading, and subclasses such as the defeat popup
 * extend it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverPopUp : UiScreen
{
    public static GameOverPopUp inst;

    void Awake()
    {
        inst = this;
    }

    public override void Show()
    {
        base.Show();
    }

    public virtual void homeBtnClick()
    {
        // Unpausing first means the loaded scene does not start paused.
        PauseManager.unpause();
        LoadingScreen.instance.LoadScene("04 HOME");
        SFXManager.instance.PlayClickSFX();
    }

    public virtual void mainMenuBtnClick()
    {
        PauseManager.unpause();
        LoadingScreen.instance.LoadScene("menu");
        SFXManager.instance.PlayClickSFX();
    }

    public virtual void restartBtnClick()
    {
        GameManager.instance.RestartFloor();
    }

}
