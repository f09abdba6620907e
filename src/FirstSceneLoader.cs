/*
 * On start, asks the loading screen to load the scene named menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class FirstSceneLoader : MonoBehaviour {

	void Start () {
        LoadingScreen.instance.LoadScene("menu");
    }

}
