/*
 * Scene-wide singleton that runs level start-up. It hides the player while the level generator
 * loads, then places the player in the main room once generation finishes. It also tracks the room
 * the player is in and maps pause state onto time scale. Floor restart and level start helpers
 * reset session currency and the save-me system, and static properties report whether an instance
 * exists and which game version applies.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZenroTia;
using Quasatec;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first GameManager to wake; the static state properties read it.
    /// </summary>
    public static GameManager instance;

    public const string HOME_SCENE_NAME = "04 HOME";
    public const string GAME_SCENE_NAME = "game";
    public const string MENU_SCENE_NAME = "menu";
    public const string TUTORIAL_SCENE_NAME = "Tutorial";

    public GameObject player;
    public Room currentRoom;

    [Space(6)]
    [SerializeField] private bool testMode;

    private GameVersion m_gameVersion;

    #region States

    public static bool isInitialized
    {
        get
        {
            return instance != null;
        }
    }
    /// <summary>
    /// Falls back to Trial when no instance exists, so isProVersion is false before a GameManager
    /// has woken.
    /// </summary>
    public static GameVersion gameVersion
    {
        get
        {
            if (!isInitialized)
            {
                return GameVersion.Trial;
            }

            return instance.m_gameVersion;
        }
    }
    public static bool isProVersion
    {
        get
        {
            return gameVersion.Equals(GameVersion.Pro);
        }
    }
    public bool ItIsHomeScene
    {
        get
        {
            string curSceneName = SceneManager.GetActiveScene().name;
            return curSceneName.Equals(HOME_SCENE_NAME);
        }
    }
    #endregion

    private void Awake()
    {
        CreateSingleton();
        Boosters.Initialize(false);
        PauseManager.pausedEvent += onPauseChangeState;
    }
    private void OnDestroy()
    {
        PauseManager.pausedEvent -= onPauseChangeState;
    }
    /// <summary>
    /// Only the first instance is kept. A later one removes just this component, and its OnDestroy
    /// then drops the pause subscription it made in Awake.
    /// </summary>
    private void CreateSingleton()
    {
        if (instance == null)
        {
            instance = this;
            return;
        }

        Destroy(this);
    }

    void Start()
    {
        LateInitialize();

        // Scenes without a level generator skip hiding the player and loading the level.
        if (LevelGenerator.inst == null)
            return;

        // Kept inactive until generation finishes, so the player is not live in a level that is
        // still being built.
        player.SetActive(false);

        LevelGenerator.finishedGenerationEvent += onFinishedLevelGen;
        LevelGenerator.inst.load();

		if (SceneManager.GetActiveScene().name == HOME_SCENE_NAME) {
			Bank.instance.ResetSessionCurrency ();
		}
    }

    private void LateInitialize()
    {
        if (testMode)
        {
            Control.instance.godMode = true;
            const int ammoCount = 20;
            BulletManager.instance.AddAmmoSession(BulletType.Base, ammoCount, true);
            BulletManager.instance.AddAmmoSession(BulletType.Electric, ammoCount, true);
            BulletManager.instance.AddAmmoSession(BulletType.Fraction, ammoCount, true);
            BulletManager.instance.AddAmmoSession(BulletType.Carbon, ammoCount, true);
            BulletManager.instance.SaveSession();
            // Tops the main currency up to 9000: with 2500 it adds 6500, and above 9000 the amount
            // is negative.
            int needCoins = 9000 - Bank.mainCurrency;
            Bank.instance.AddMainCurrency(needCoins);
        }
    }

    void onFinishedLevelGen()
    {
        // One-shot handler: it unsubscribes first, so a later generation does not move the player
        // again.
        LevelGenerator.finishedGenerationEvent -= onFinishedLevelGen;

        MainRoom.inst.lightUp();

        // Half a unit above the main room's origin.
        player.transform.position = MainRoom.inst.transform.position + Vector3.up * 0.5f;
        player.SetActive(true);
        currentRoom = MainRoom.inst.GetRoom;
        MainRoom.inst.enter();
    }


    /// <summary>
    /// true freezes game time with a time scale of 0; false restores normal speed of 1.
    /// </summary>
    public void onPauseChangeState(bool state)
    {
        if (state)
        {
            Time.timeScale = 0f;
            return;
        }

        Time.timeScale = 1f;
    }

    void OnEnable()
    {
        Control.OnPlayerTunnelExit += onPlayerDoneTunnel;
    }

    void OnDisable()
    {
        Control.OnPlayerTunnelExit -= onPlayerDoneTunnel;
    }

    void onPlayerDoneTunnel(Door toDoor)
    {
        currentRoom = toDoor.OwnerRoom;
    }

    public void ResetEverything()
    {
        LevelConfigMan.instance.resetLevelAndFloor();
    }
    /// <summary>
    /// Resets lives, save-me state and session currency, unpauses, then reloads the game scene.
    /// </summary>
    public void RestartFloor()
    {
        SaveMeSystem.instance.Reset();
        Control.ResetLifes();
        SFXManager.instance.PlayClickSFX();
        Bank.instance.ResetSessionCurrency();

        PauseManager.unpause();
        LoadingScreen.instance.LoadScene(GAME_SCENE_NAME);
    }

    public void LevelStarted() {
        GameData.SetupWhenLevelStarted();

		Bank.instance.ResetSessionCurrency ();

		SaveMeSystem.instance.Reset();
	}
}
