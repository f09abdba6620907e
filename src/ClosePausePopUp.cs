/*
 * Button handler that hides the pause popup and then resumes the game.
 */
using UnityEngine;

public class ClosePausePopUp : MonoBehaviour {

    public void click()
    {
        PausePopUp.inst.Hide();
        PauseManager.unpause();
    }
}
