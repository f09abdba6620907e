/*
 * Defeat popup that offers a one-time last chance revive. Show first decides whether the last
 * chance button appears: only when save-me has not been used and no boss is initialized. Without
 * the button, the game over sound plays. Clicking the button hides the popup, sets time scale back
 * to 1, and either revives at once in the pro version or plays a rewarded video. The video path
 * revives on success and shows the full defeat popup on failure. The ads icon on the button is
 * hidden in the pro version.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefeatPopUp : GameOverPopUp
{
    public static DefeatPopUp inst;

    [Space(6f)]
    public Button lastChanceBtn;
    public Image adsIcon;

    void Awake()
    {
        CreateSingleton();
    }

    void Start()
    {
        SetupScreen();
    }

    private void CreateSingleton()
    {
        inst = this;
    }

    private void SetupScreen()
    {
        bool state = !GameManager.isProVersion;
        adsIcon.gameObject.SetActive(state);
    }

    public void lastChanceBtnClick()
    {
        Hide();
        Time.timeScale = 1;
        SFXManager.instance.PlayClickSFX();

        if (GameManager.isProVersion)
        {
            PlayLastChance();
            return;
        }

        // Subscribed just before the video and removed in the handler, so each click handles
        // exactly one result.
        ADS.OnRewardedVideoResult += ADS_OnRewardedVideoResult;
        ADS.instance.ShowRewardedVideo();
    }

    private void ADS_OnRewardedVideoResult(bool success)
    {
        ADS.OnRewardedVideoResult -= ADS_OnRewardedVideoResult;

        if (success)
        {
            // On failure, save-me is explicitly set inactive before the final defeat screen is
            // shown.
            SaveMeSystem.instance.SetActive(true);
        }
        else
        {
            SaveMeSystem.instance.SetActive(false);
            GameplayCanvas.instance.ShowPopupDefeatCompletely();
        }
    }

    private void PlayLastChance()
    {
        SaveMeSystem.instance.SetActive(true);
    }

    public override void Show()
    {
        // Setup runs before base.Show, so the button's visibility is decided before the popup
        // appears.
        Setup(); base.Show();
    }

    private void Setup()
    {
        lastChanceBtn.gameObject.SetActive(CanShowLastHopeBtn());

        if (!lastChanceBtn.gameObject.activeInHierarchy)
        {
            SFXManager.instance.PlayGameOverSFX();
        }
    }

    private bool CanShowLastHopeBtn()
    {
        return LastHopeNotUsed() && NotBossRoom();
    }

    private bool LastHopeNotUsed()
    {
        return !SaveMeSystem.alreadyUsed;
    }

    private bool NotBossRoom()
    {
        return !MegaBro.isInitialized;
    }
}
