/*
 * Quit confirmation that opens when Escape is pressed while it is hidden and no level scheme popup
 * is showing. Yes quits the application and no hides the dialog. Showing moves it to the last
 * sibling so it draws over the other UI under the same parent.
 */
using UnityEngine;
public class ExitDialogue : UiScreen {
    public void OnExitYesBtnClick()
    {
        Application.Quit();
    }

    public void OnExitNoBtnClick()
    {
        Hide();
    }

    void Update ()
    {
        bool isShowingExitDialog = !isShown && Input.GetKeyDown(KeyCode.Escape);

        if (isShowingExitDialog)
        { 
            bool noSchemePopup = LevelSchemePopup.instance == null;
            // When a scheme popup is shown, Escape belongs to it, since that popup closes itself
            // on Escape.
            bool noShownSchemePop = LevelSchemePopup.instance != null && !LevelSchemePopup.instance.isShown;

            if (noSchemePopup || noShownSchemePop)
            {
                Show();
            }
        }
    }
    public override void Show()
    {
        base.Show();

        RectTransform rectTransform = GetComponent<RectTransform>();
        if (rectTransform)
        {
            rectTransform.SetAsLastSibling();
        }
    }
}
