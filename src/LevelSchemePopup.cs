/*
 * Pauses the game and draws the current level's scheme: a home tile, one tile per floor, then a
 * boss tile. SetupScreen rebuilds createdBlocks in that order, so index 0 is home, floor n is at
 * index n and the boss tile is last. The checkpoint flag goes on home for floor 1, on the previous
 * floor's tile otherwise, and on the last floor when the floor number is below 1, the boss marker.
 * The view then slides from home to the current floor's tile. Hiding unpauses and shows the
 * gameplay screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelSchemePopup : UiScreen 
{
    public static LevelSchemePopup instance;

    public LevelSchemeContainer container;

    [Space(6f)] public LevelSchemeHomeBtn homeBtnPref;
    public GameObject bossTilePref;
    public FloorTile floorTilePref;

    [Space(6f)] public Text levelField;

    [Space(6f)] public LevelSchemeSlider schemeSlider;

    private List<GameObject> createdBlocks;
    /// <summary>
    /// Index in createdBlocks of the tile to scroll to; it changes only when a checkpoint is found
    /// and otherwise keeps its earlier value.
    /// </summary>
    private int currentBlockNumb;

    void Awake()
    {
        CreateSingleton();
        Initialize();
    }

    void CreateSingleton()
    {
        instance = this;
    }

    private void Initialize()
    {
        createdBlocks = new List<GameObject>();
    }

    public override void Show()
    {
        base.Show();
        PauseManager.pause();
        SetupScreen();
        TryToMoveContainer();
    }

    private void SetupScreen()
    {
        // The list is emptied before rebuilding so the indices above match the new tiles.
        createdBlocks.Clear();
        container.ClearContainer();
        SetupLevelField();
        CreateHomeBtn();
        CreateFloorTiles();
        CreateBossTile();
    }

    private void SetupLevelField()
    {
        int level = LevelConfigMan.instance.getLevel();
        levelField.text = LocalizationDictionary.GetWords("ID_LEVEL") + " " + level;
    }

    private void CreateHomeBtn()
    {
        LevelSchemeHomeBtn homeBtn = Instantiate(homeBtnPref, container.transform);
        bool isCheckPoint = LevelConfigMan.instance.getLevelFloor() == 1;

        homeBtn.SetActiveCheckPoint(isCheckPoint);

        createdBlocks.Add(homeBtn.gameObject);

        // Index 1 is the floor 1 tile, so the view targets the current floor while the flag sits
        // on home.
        if (isCheckPoint)
        {
            currentBlockNumb = 1;
        }
    }

    private void CreateFloorTiles()
    {
        int currentLevelFloor = LevelConfigMan.instance.getLevelFloor();

        int floorsCount = LevelConfigMan.instance.GetLevelFloorsCount();

        const int startIndex = 1;

        for (int i = startIndex; i <= floorsCount; i++)
        {
            bool isCheckPoint = IsCheckPoint(currentLevelFloor, i, floorsCount);

            CreateFloorTile(i, isCheckPoint);

            if (isCheckPoint)
            {
                // Tile i is at index i, so i + 1 is the tile after the checkpoint. On floor 4 the
                // flag is on floor 3 and the view targets floor 4; on the boss floor the view
                // targets the boss tile.
                currentBlockNumb = i + 1;
            }
        }
    }

    /// <summary>
    /// With 5 floors, current floor 3 flags floor 2 and current floor -1 flags floor 5. Current
    /// floor 1 flags no floor tile, since home takes the flag.
    /// </summary>
    private bool IsCheckPoint(int currentLevelFloor, int floorNumb, int levelFloorsCount)
    {
        if (currentLevelFloor < 1)
        {
            return floorNumb == levelFloorsCount;
        }

        return currentLevelFloor - 1 == floorNumb;
    }

    private void CreateFloorTile(int floorNumb, bool isCheckPoint)
    {
        FloorTile floorTile = Instantiate(floorTilePref, container.transform);

        FloorTileInfo info = new FloorTileInfo();
        info.isCompletedFloor = LevelConfigMan.instance.IsFloorComplete(floorNumb);
        info.isCheckPoint = isCheckPoint;
        info.title = LocalizationDictionary.GetWords("ID_FLOOR") + " " + floorNumb.ToString();

        floorTile.Setup(info);

        createdBlocks.Add(floorTile.gameObject);
    }

    private void CreateBossTile()
    {
        GameObject bossTile = Instantiate(bossTilePref, container.transform);

        createdBlocks.Add(bossTile);
    }

    private void TryToMoveContainer()
    {
        const int startBlockNumb = 0;

        // The slide always starts from the home tile.
        GameObject startBlock = createdBlocks[startBlockNumb];
        GameObject targetBlock = createdBlocks[currentBlockNumb];

        schemeSlider.TryToMove(startBlock, targetBlock);
    }

    public override void Hide()
    {
        base.Hide();
        PauseManager.unpause();
        ScreenGamePlay.inst.Show();
    }

    public void OnContinueBtnClick()
    {
        // Hide runs first, so the game is unpaused and the gameplay screen shown before the level
        // starts and the game scene loads.
        Hide();
        GameManager.instance.LevelStarted();
        LevelConfigMan.instance.UpdateSetting();
        LoadingScreen.instance.LoadScene("game");
        SFXManager.instance.PlayContinueGameSFX();
    }

    public void OnHomeBtnClick()
    {
        Hide();
        SFXManager.instance.PlayClickSFX();
    }
   
    private void Update()
    {
        bool shouldHide = Input.GetKeyDown(KeyCode.Escape) && isShown;
        
        if (shouldHide)
        {
            // Escape stops the slide first, then closes through the base close handler.
            schemeSlider.StopMoving();      
            closePopUpBtnClick();
        }
    }
}
