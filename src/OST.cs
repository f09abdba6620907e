/*
 * Keeps one music controller across scenes and swaps its MusicPlayer when the scene changes. Start
 * creates the first player from the prefab chosen by OSTConstructor. On each sceneLoaded the old
 * player is destroyed and a new one is created and started, unless the move keeps the current
 * music. Every new player plays through the same AudioSource.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Create new OST player and constructs it.
/// </summary>
public class OST : MonoBehaviour
{
    public static OST instance { get; private set; }
    static int lastScene;

    public OSTConstructor constructor;
    [Space(6)]
    public AudioSource source;
    public bool playOnAwake;

    MusicPlayer player;
    const int MAIN_MENU_INDEX = 0;
    const int HOME_INDEX = 1;

    void Awake()
    {
        if (CreateSingleton())
        {
            SignOnLoadingSceneEvent();
        }
    }

    bool CreateSingleton()
    {
        if (instance != null)
        {
            Destroy(transform.parent.gameObject);
            return false;
        }

        instance = this;
        return true;
    }

    void SignOnLoadingSceneEvent()
    {
        SceneManager.sceneLoaded += SceneLoaded;
    }

    void SceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        SetupOSTByScene();
    }

    void SetupOSTByScene()
    {
        if (DoRecreatePlayer())
        {
            DestroyPlayer();
            CreatePlayer();
            player.PlayNext();
        }

        lastScene = SceneManager.GetActiveScene().buildIndex;
    }

    bool DoRecreatePlayer()
    {
        // lastScene is static and starts at 0. Leaving scene 0 keeps the music, and so does going
        // from scene 1 back to scene 0. Going from scene 1 to scene 2, or leaving any other scene,
        // recreates the player.
        if (lastScene == MAIN_MENU_INDEX)
        {
            return false;
        }

        if (lastScene == HOME_INDEX && !IsItNotMainMenuScene())
        {
            return false;
        }

        return true;
    }

    bool IsItNotMainMenuScene()
    {
        return SceneManager.GetActiveScene().buildIndex != MAIN_MENU_INDEX;
    }

    void DestroyPlayer()
    {
        if (player != null)
        {
            Destroy(player.gameObject);
        }
    }

    void CreatePlayer()
    {
        var playerPref = constructor.GetPlayerPref();
        player = Instantiate(playerPref, transform);
        player.Initialize(source);
    }

    void Start () {
        CreatePlayer();
        if (playOnAwake)
        {
            player.PlayNext();
        }
	}

    public void PlayMusic()
    {
        player.PlayNext();
    }
}
