/*
 * Ends a floor when the player uses the exit. Activate goes ahead only while the floor is clear,
 * and only once per enable. It then plays the interact sound and runs the out-sucker's makeIn, and
 * when the sucker raises goneInEvent the win popup is shown. WinPopupClosed detaches itself from
 * PopupWin.OnClosed and then, in order, converts session currency, starts loading the home scene,
 * saves the next level with floor 1, records session length and raises OnPlayerExitLevel with
 * true. FixedUpdate tints a floor tile by the floor's clear state.
 */
using Quasatec;
using Quasatec.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZenroTia;

public class ExitRoom : ActivatedItem
{
    public delegate void PlayerExittedLevelHandler(bool bossFloor);
    public static event PlayerExittedLevelHandler OnPlayerExitLevel;

    public ExitRoomBtn exitRoomBtn;
    public SpriteRenderer floorTileThing;
    public Sucker outSucker;

    [Space(6)]
    public Color froorCleaned;
    public Color floorNotCleaned;

    /// <summary>
    /// Blocks repeat activations while the exit sequence runs; OnEnable clears it so a re-enabled
    /// exit can be used again.
    /// </summary>
    protected bool isActivated;

    private void OnEnable()
    {
        isActivated = false;
    }

    public override void Activate()
    {
        if (isActivated) return;

        if (LevelFloor.inst.IsClear)
        {
            TryToTransitNextFloor();
        }
    }

    protected virtual void TryToTransitNextFloor()
    {
        isActivated = true;

        SFXManager.instance.PlayInteractSFX();

        outSucker.goneInEvent += OutSucker_goneInEvent;
        outSucker.makeIn();
    }

    private void OutSucker_goneInEvent()
    {
        // Detaching before showing the popup means a later sucker cycle will not open the win
        // popup a second time.
        outSucker.goneInEvent -= OutSucker_goneInEvent;
        ShowWinPopup();
    }

    /// <summary>
    /// True only when the saved floor number is negative.
    /// </summary>
    private bool IsItBossRoom()
    {
        return LevelConfigMan.instance.getLevelFloor() < 0;
    }

    private void ShowWinPopup()
    {
        GameplayCanvas.instance.ShowPopupWin();
    }

    private void WinPopupClosed(PopupWin.ClosePopupWinType closingType)
    {
        PopupWin.OnClosed -= WinPopupClosed;
        NextFloorOrLevel();
    }

    private void NextFloorOrLevel()
    {
        SaveStuff();
        LoadHomeScene();
        NextLevel();

        Analitycs.instance.RegisterSessionLength();

        NotifyAboutEndLevel();
    }

    private void NotifyAboutEndLevel()
    {
        if (OnPlayerExitLevel != null)
        {
            OnPlayerExitLevel(true);
        }
    }

    protected void SaveStuff()
    {
        Bank.instance.ConvertSessionCurrencyToPermanent();
    }

    protected void LoadHomeScene()
    {
        LoadingScreen.instance.LoadScene("04 HOME");
    }

    /// <summary>
    /// Moves up one from the current level, e.g. level 3 saves 4, and SaveLevel puts the floor back
    /// to 1.
    /// </summary>
    private void NextLevel()
    {
        var nextLevel = LevelConfigMan.instance.getLevel() + 1;
        SaveLevel(nextLevel);
        Debug.Log("This is a boss floor. setting next level: " + nextLevel);
    }

    /// <summary>
    /// Sets both the in-memory values and the saved ones, for the level and for the floor.
    /// </summary>
    private void SaveLevel(int nextLevel)
    {
        LevelConfigMan.instance.setLevel(nextLevel);
        LevelConfigMan.instance.saveLevel(nextLevel);

        LevelConfigMan.instance.setLevelFloor(1);
        LevelConfigMan.instance.saveLevelFloor(1);
    }

    private void SetFirstLevel()
    {
        SaveLevel(1);
    }

    protected virtual void FixedUpdate()
    {
        // Runs every physics step, so the tile switches to the cleaned colour in the first step
        // after the floor becomes clear.
        floorTileThing.color = LevelFloor.inst.IsClear ? froorCleaned : floorNotCleaned;
    }
}
