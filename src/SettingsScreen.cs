/*
 * Settings screen. Two sliders push music and sound-effect volume into SoundManager. Each change
 * reads the stored values back into the sliders. There are buttons for language, a full reset and
 * close. Listeners are attached only while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsScreen : UiScreen {

	public static SettingsScreen inst;

    [Space(6f)]
    public Slider musicBar;
	public Slider sfxBar;

    private void Awake() 
	{
        inst = this;
    }

	private void OnEnable()
	{
		// Listeners are added in OnEnable and removed in OnDisable, so repeated enabling does not
		// stack duplicate handlers.
		musicBar.onValueChanged.AddListener(OnMusicVolumeChanged);
		sfxBar.onValueChanged.AddListener(OnSFXVolumeChanged);
    }

	private void OnDisable()
    {
        musicBar.onValueChanged.RemoveListener(OnMusicVolumeChanged);
		sfxBar.onValueChanged.RemoveListener(OnSFXVolumeChanged);
	}

    public override void Show()
    {
		base.Show();
		// Syncs the sliders to SoundManager every time the screen opens.
		UpdateValues();
	}

	private void OnMusicVolumeChanged(float value)
	{
		
		SoundManager.SetVolumeMusic(value);
		UpdateValues();
	}

	private void OnSFXVolumeChanged(float value)
	{
		SoundManager.SetVolumeSFX(value);
		UpdateValues();
	}

	private void UpdateValues()
	{
		// Writing back lets the sliders show whatever SoundManager actually stored. Unity's Slider
		// raises onValueChanged only when the assigned value differs, so an unchanged value does
		// not re-enter the handlers.
		musicBar.value = SoundManager.musicVolume;
		sfxBar.value = SoundManager.sfxVolume;
	}

    public void OnResetBtnClick()
    {
        GameManager.instance.ResetEverything();
    }

    public void OnEnglishLanguageBtnClick()
    {
        LocalizationDictionary.SetLanguage(SystemLanguage.English);
        SFXManager.instance.PlayClickSFX();
    }

    public void OnRussianLanguageBtnClick()
    {
        LocalizationDictionary.SetLanguage(SystemLanguage.Russian);
        SFXManager.instance.PlayClickSFX();
    }

    public override void closePopUpBtnClick()
    {
        base.closePopUpBtnClick();
        
        SFXManager.instance.PlayInteractSFX();
    }
}
