/*
 * Reads a level number typed into a field, sets it as the current level, then loads the "game"
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadLevelButton : MonoBehaviour {

	public InputField levelNumberField;

	public void click() {

		// int.Parse throws on empty or non-numeric text, so no level is set and nothing loads.
		int levelIndex = int.Parse(levelNumberField.text);
		LevelConfigMan.instance.setLevel(levelIndex);

		LoadingScreen.instance.LoadScene("game");

	}

}
