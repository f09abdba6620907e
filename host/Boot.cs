// Registers the scenes the code loads, with the build indices OST/OSTConstructor expect, and loads the first one.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Boot
    {
        // Build indices: 0 the first scene (menu music starts there), 1 home, 2 game, 3 menu, 4 tutorial.
        public const string FirstScene = "00 START";

        public static void Start()
        {
            Engine.Reset();
            Assets.Make();
            Scenes.Layers();
            SceneManager.Register(FirstScene, 0, Scenes.First);
            SceneManager.Register(GameManager.HOME_SCENE_NAME, 1, Scenes.Home);
            SceneManager.Register(GameManager.GAME_SCENE_NAME, 2, Scenes.Game);
            SceneManager.Register(GameManager.MENU_SCENE_NAME, 3, Scenes.Menu);
            SceneManager.Register(GameManager.TUTORIAL_SCENE_NAME, 4, Scenes.Tutorial);
            SceneManager.LoadFirst(FirstScene);
            Engine.Run(1f);
        }
    }
}
