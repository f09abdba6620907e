/*
 * Drives the in-game HUD. On Start it hides the minimap button in the home scene and shows it
 * elsewhere. Each frame it writes health and armor as current/available once Control is
 * initialized, and on Android it hides the minimap while no finger touches the screen. The button
 * handlers open the pause or settings screen and play a click sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameScreen : UiScreen
{
	/// <summary>
	/// Awake overwrites this, so it points to the most recently awakened instance.
	/// </summary>
	public static GameScreen inst;
	public GameObject minimapMap;

	public Text healthText;
	public Text armorText;
	public Button miniMapBtn;

	#region INIT:
	void Awake()
	{
		CreateSingleton();
	}

	void CreateSingleton()
	{
		inst = this;
	}

	void Start()
	{
		SetupMiniMap();
	}

	void SetupMiniMap()
	{
		if (IsHomeLocation())
		{
			HideMinimapBtn();
		}
		else
		{
			ShowMinimapBtn();
		}
	}

	bool IsHomeLocation ()
	{
		// Compares against the exact scene name, so a renamed home scene would show the button.
		return SceneManager.GetActiveScene().name == "04 HOME";
	}

	public void HideMinimapBtn()
	{
		miniMapBtn.gameObject.SetActive(false);
	}

	public void ShowMinimapBtn()
	{
		miniMapBtn.gameObject.SetActive(true);
	}
	#endregion

	public void pauseBtnClick()
	{	
		PausePopUp.inst.Show();
		PauseManager.pause();
		PlayClick();
	}

	public void OnSettingsBtnClick()
	{
		SettingsScreen.inst.Show();
		PlayClick();
	}

	void Update ()
	{
		ControlLifeArmorBar();
		CheckMiniMapState();
	}

	void ControlLifeArmorBar()
	{
		// Until Control is initialized the texts keep whatever they already show.
		if (Control.isInitialized == true)
		{
			healthText.text = GetLifesString();
			armorText.text = GetArmorString();
		}
	}

	string GetLifesString()
	{
		// E.g. 2 lives with 3 available gives "2/3".
		return Control.lifes.ToString() + "/" + BoosterManager.availableLifes.ToString();
	}

	string GetArmorString()
	{
		return Control.armor.ToString() + "/" + BoosterManager.availableArmor.ToString();
	}

	void CheckMiniMapState ()
	{
		// Only on Android: with zero touches the map is hidden every frame, so it stays visible
		// only while a finger is down.
		if (Application.platform == RuntimePlatform.Android && Input.touchCount == 0)
		{
			minimapMap.SetActive(false);
		}
	}

	public void PlayClick()
	{
		SFXManager.instance.PlayClickSFX();
	}
}
