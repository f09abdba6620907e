/*
 * Gameplay HUD screen. Start hides the minimap button in the home scene. A realtime coroutine
 * refreshes the health and armor texts every 0.4 seconds while the component is enabled. Update
 * hides the minimap on Android whenever no finger touches the screen. Its pause and settings
 * buttons open those pop-ups and play a click sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScreenGamePlay : UiScreen {

    public static ScreenGamePlay inst;

	public GameObject minimapMap;

    public Text healthText;
    public Text armorText;

    public Button miniMapBtn;

	void Awake() {
		CreateSingleton();
	}

	void CreateSingleton()
	{
		inst = this;
	}

    private void Start()
    {
        SetupMiniMap();
    }

    private void SetupMiniMap()
    {
        // The scene is checked only once, in Start, so the button state is not re-evaluated
        // afterwards.
        if (IsHomeLocation())
            HideMinimapBtn();
        else
            ShowMinimapBtn();
    }

    private bool IsHomeLocation()
    {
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

    void Update() {
		CheckMiniMapState();
	}

    private void ControlLifeArmorBar()
    {
        // The texts are skipped until Control reports it is initialized, so they keep their
        // previous values.
        if (Control.isInitialized)
        {
            healthText.text = GetLifesString();
            armorText.text = GetArmorString();
        }
    }

    private string GetLifesString()
    {
        // For example, 2 current lives with 3 default lives shows "2/3".
        return Control.lifes.ToString() + "/" + Control.instance.GetDefaultLifes();
    }

    private string GetArmorString()
    {
        return Control.armor + "/" + BoosterManager.availableArmor;
    }

    void CheckMiniMapState() {
		// On other platforms the map is never hidden here. On Android it is forced off on every
		// frame without touches.
		if (Application.platform == RuntimePlatform.Android && Input.touchCount == 0)
			minimapMap.SetActive(false);
	}

    public void PlayClick()
    {
        SFXManager.instance.PlayClickSFX();
    }

	private void OnEnable()
	{
        // Starting by name lets OnDisable stop it by the same name.
        StartCoroutine("LifeRoutine");
	}

    System.Collections.IEnumerator LifeRoutine()
    {
        // WaitForSecondsRealtime ignores Time.timeScale, so the texts still refresh while the game
        // is frozen by pause or other pop-ups. One instance is reused for every wait.
        var frame = new WaitForSecondsRealtime(0.4f);

        while(true)
        {
            yield return frame;
            ControlLifeArmorBar();
        }
    }

	private void OnDisable()
    {
        StopCoroutine("LifeRoutine");
	}
}
