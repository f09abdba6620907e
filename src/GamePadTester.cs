using UnityEngine;
using UnityEngine.UI;

public class GamePadTester : MonoBehaviour {

	public Text textField;

	/// <summary>
	/// Debug helper that each frame logs gamepad input to the console and a text field. It reports
	/// any nonzero horizontal or vertical axis and presses of the buttons named A, B, X and Y in
	/// the input settings. The field keeps only the last message, so later checks in a frame
	/// overwrite earlier ones.
	/// </summary>
	void Update () {
        if (Input.GetAxis("Horizontal") != 0)
        {
            Log("Horisontal axis changed");
        }

		if(Input.GetAxis("Vertical") != 0)
        {
            Log("Vertical axis changed");
        }

        if (Input.GetButtonDown("A"))
        {
            Log("Button clicked A");
        }

        if (Input.GetButtonDown("B"))
        {
            Log("Button clicked B");
        }

        if (Input.GetButtonDown("X"))
        {
            Log("Button clicked X");
        }

        if (Input.GetButtonDown("Y"))
        {
            Log("Button clicked Y");
        }
	}

    void Log(string text)
    {
        Debug.Log(text);
        textField.text = text;
    }
}
