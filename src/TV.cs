/*
 * The home TV: while TVTimer keeps an ad ready, activating it plays a rewarded video; a watched one pays
 * the reward, turns the ad off and raises OnActivatedTV so the timer starts over.
 */
using System;
using UnityEngine;
using ZenroTia;

public class TV : Quasatec.ActivatedItem
{
    public GameObject adScreen;
    public int rewardMainCurrency = 100;

    public event Action OnActivatedTV;

    private bool isADActive;

    public void ActivateAD()
    {
        isADActive = true;
        SetActiveScreen(true);
    }

    public void DeactivateAD()
    {
        isADActive = false;
        SetActiveScreen(false);
    }

    private void SetActiveScreen(bool state)
    {
        if (adScreen != null)
            adScreen.SetActive(state);
    }

    public override void Activate()
    {
        if (!isADActive)
            return;

        base.Activate();
        ADS.OnRewardedVideoResult += ADS_OnRewardedVideoResult;
        ADS.instance.ShowRewardedVideo();
    }

    private void ADS_OnRewardedVideoResult(bool success)
    {
        ADS.OnRewardedVideoResult -= ADS_OnRewardedVideoResult;

        if (!success || !Bank.isInitialized)
            return;

        DeactivateAD();
        Bank.instance.AddMainCurrency(rewardMainCurrency);

        if (Analitycs.isInitialized)
            Analitycs.instance.RegisterBonusTV();

        if (OnActivatedTV != null)
            OnActivatedTV();
    }
}
