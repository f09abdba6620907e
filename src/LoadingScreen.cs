/*
 * Works as a persistent, single-instance loading overlay. LoadScene shows the overlay, starts an
 * asynchronous scene load and subscribes to sceneLoaded; when the scene arrives, the handler
 * unsubscribes itself and hides the overlay. The overlay's active state doubles as the busy flag,
 * so calls made during a load are ignored.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class LoadingScreen : MonoBehaviour
{
    public static LoadingScreen instance;

    public GameObject baseObject;


    private bool isLoading
    {
        get => baseObject.activeInHierarchy;
    }


    private void Awake()    
    {
        if (CreateSingleton()) 
            DontDestroyOnLoad(gameObject);
    }

    private bool CreateSingleton()
    {
        if(instance != null)
        {
            // A second copy destroys its whole GameObject, so only the first instance survives
            // across scene loads.
            Destroy(gameObject);
            return false;
        }   
        else
        {
            instance = this;
            return true;
        }
    }

    public void LoadScene(string sceneName)
    {
        if(!isLoading)
        {
            SetActive(true);
            StartLoading(sceneName);
        }
    }

    private void SetActive(bool isActive)
    {
        baseObject.SetActive(isActive);
    }

    private void StartLoading(string sceneName)
    {
        SceneManager.LoadSceneAsync(sceneName);
        SignOnLoadedSceneEvent();
    }

    private void SignOnLoadedSceneEvent()
    {
        SceneManager.sceneLoaded += SceneLoaded;
    }

    private void SceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        UnsignOnLoadedSceneEvent();
        LoadingOver();
    }

    private void UnsignOnLoadedSceneEvent()
    {
        SceneManager.sceneLoaded -= SceneLoaded;
    }

    private void LoadingOver()
    {
        SetActive(false);
    }
}
