/*
 * Asks a free-version player leaving a floor whether to save a checkpoint; saving costs a rewarded
 * video, and decisionMadeEvent reports true only when it was watched.
 */
using System;

public class SaveProgressPopUp : UiScreen {

    public static SaveProgressPopUp inst;

    public event Action<bool> decisionMadeEvent;

    void Awake()
    {
        inst = this;
    }

    public void OnSaveBtnClick()
    {
        SFXManager.instance.PlayClickSFX();
        Hide();

        ADS.OnRewardedVideoResult += ADS_OnRewardedVideoResult;
        ADS.instance.ShowRewardedVideo();
    }

    private void ADS_OnRewardedVideoResult(bool success)
    {
        ADS.OnRewardedVideoResult -= ADS_OnRewardedVideoResult;
        MakeDecision(success);
    }

    public void OnSkipBtnClick()
    {
        SFXManager.instance.PlayClickSFX();
        Hide();
        MakeDecision(false);
    }

    // Closing the popup counts as skipping, so the waiting exit always gets an answer.
    public override void closePopUpBtnClick()
    {
        OnSkipBtnClick();
    }

    /// <summary>
    /// The listener (ExitRoomBtn) unsubscribes itself while handling the answer.
    /// </summary>
    private void MakeDecision(bool saved)
    {
        if (decisionMadeEvent != null)
            decisionMadeEvent(saved);
    }
}
