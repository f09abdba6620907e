/*
 * Chooses the MusicPlayer prefab that fits the active scene's build index: scenes 0 and 1 use
 * mainMenuPlayer, scene 2 uses bossPlayer when LevelConfigMan reports a boss room, and every other
 * case uses basePlayer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Chooses which player proper to which scene.
/// </summary>
[System.Serializable]
public class OSTConstructor {

    [SerializeField] MusicPlayer mainMenuPlayer;
    [SerializeField] MusicPlayer basePlayer;
    [SerializeField] MusicPlayer bossPlayer;

    const int MAIN_MENU_SCENE = 0;
    const int HOME_SCENE = 1;
    const int GAME_SCENE = 2;

    public MusicPlayer GetPlayerPref()
    {
        if (IsItMainMenu())
            return mainMenuPlayer;
        if (IsItBossRoom())
            return bossPlayer;

        return basePlayer;
    }

    bool IsItMainMenu()
    {
        var sceneIndex = GetSceneIndex();
        return sceneIndex == MAIN_MENU_SCENE || sceneIndex == HOME_SCENE;
    }

    int GetSceneIndex()
    {
        return SceneManager.GetActiveScene().buildIndex;
    }

    bool IsItBossRoom()
    {
        // The && order means LevelConfigMan.instance is read only after isInitialized returns
        // true.
        return GetSceneIndex() == GAME_SCENE && LevelConfigMan.isInitialized && LevelConfigMan.instance.isBossRoom;
    }
}
