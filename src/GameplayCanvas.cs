/*
 * Screen controller for gameplay that reacts to player death. If save-me was already used or this
 * is a boss room, it shows the full defeat popup; otherwise it shows the defeat popup with its
 * last chance offer. The death subscription is added in OnEnable and removed in OnDisable. Start
 * remembers the first screen that has a gameplay screen component.
 */
using UnityEngine;

public class GameplayCanvas : ScreenCtrl
{
    public static GameplayCanvas instance { get; private set; }
    private ScreenGamePlay gameScreen;

    protected override void CreateSingleton()
    {
        instance = this;
    }

    protected override void Start()
    {
        foreach (var item in screens)
        {
            var currentScreen = item.GetComponent<ScreenGamePlay>();

            if(currentScreen != null)
            {
                gameScreen = currentScreen;
                // Stops at the first match, so only one gameplay screen is kept.
                return;
            }
        }
    }

    protected override void OnEnable()
    {
        // Overrides without calling the base, so SetupScreens is called directly here.
        SetupScreens();

        DeathManager.playerDeadEvent += onPlayerDead;
    }

    void onPlayerDead()
    {
        // Same conditions the defeat popup uses to show its button, so the popup is skipped when
        // it would offer nothing.
        if (SaveMeSystem.alreadyUsed || LevelConfigMan.instance.isBossRoom)
        {
            ShowPopupDefeatCompletely();
            return;
        }

        DefeatPopUp.inst.Show();
    }

    private bool CanShowLastHopeBtn()
    {
        return !SaveMeSystem.alreadyUsed && LevelConfigMan.instance.isNotBossRoom;
    }

    protected override void OnDisable()
    {
        DeathManager.playerDeadEvent -= onPlayerDead;
    }

    public void ShowPopupWin()
    {
        var screen = FindScreenOfType(ScreenType.PopupWin);
        screen.Show();
    }

    public void ShowPopupDefeatCompletely()
    {
        Debug.Log("Show game over");
        var screen = FindScreenOfType(ScreenType.PopupDefeatCompletely);
        screen.Show();
    }

}
