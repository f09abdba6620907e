/*
 * Home tile in the level scheme that toggles its checkpoint marker and forwards clicks to the
 * scheme popup.
 */
using UnityEngine;

public class LevelSchemeHomeBtn : MonoBehaviour {

    public GameObject checkPoint;

    public void SetActiveCheckPoint(bool isActive)
    {
        checkPoint.SetActive(isActive);
    }

    public void OnHomeBtnClick()
    {
        LevelSchemePopup.instance.OnHomeBtnClick();
    }
}
