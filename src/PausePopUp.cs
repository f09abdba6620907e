/*
 * In-game pause pop-up. Gameplay pauses it through PauseManager. Closing it or going home
 * unpauses. Its sound button toggles SoundManager and swaps the icon sprite to match the new
 * state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PausePopUp : UiScreen {

    public static PausePopUp inst;

    [Space(6f)]
	public Image soundsBtnIcon;

    [Space(6f)]
    public Sprite soundsActiveSprite;
    public Sprite soundsInactiveSprite;

    void Awake() 
	{
        inst = this;
    }

    public override void closePopUpBtnClick()
    {
        base.closePopUpBtnClick();

        // Unpausing follows the base close, which only starts the out animation.
        PauseManager.unpause();
        SFXManager.instance.PlayInteractSFX();
    }

    public void OnGoHomeBtnClick()
    {
        // Unpause runs before the scene load so the next scene does not start paused.
        PauseManager.unpause();
        LoadingScreen.instance.LoadScene("04 HOME");
        SFXManager.instance.PlayClickSFX();
    }

    public void settingsBtnClick()
    {
        SettingsScreen.inst.Show();
        SFXManager.instance.PlayClickSFX();
    }

    public void OnRestartBtnClick()
    {
        GameManager.instance.RestartFloor();
    }

	public void soundsBtnClick()
	{
        SFXManager.instance.PlayClickSFX();
        SoundManager.SwitchState();
        // Reads the state back after the switch, so the icon follows SoundManager rather than a
        // local copy.
        UpdateSoundsBtnState();
	}

    private void UpdateSoundsBtnState()
    {
        if (SoundManager.isActiveSounds)
            soundsBtnIcon.sprite = soundsActiveSprite;
        else
            soundsBtnIcon.sprite = soundsInactiveSprite;
    }

    public override void Show()
    {
        base.Show();

        // Refreshing on every Show keeps the icon correct after sound changes made elsewhere, for
        // example in settings.
        UpdateSoundsBtnState();
    }
}
