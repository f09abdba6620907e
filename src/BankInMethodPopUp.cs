/*
 * Offers two ends for session money: risking it for double, which is recorded through GameData, or
 * banking it. In the pro version, banking converts and saves at once; otherwise it shows a
 * rewarded video and saves only if the video succeeds. Both choices close the popup and play the
 * click and save sounds.
 */
using UnityEngine;
using UnityEngine.UI;

public class BankInMethodPopUp : UiScreen {

    public static BankInMethodPopUp inst;

    [Space(6)]
    public Image adsIcon;

    void Awake(){
        CreateSingleton();
	}

    void CreateSingleton(){
        inst = this;
	}

    void Start(){
        SetupScreen();
	}

    void SetupScreen(){
        bool showAdsIcon = !GameManager.isProVersion;
        adsIcon.gameObject.SetActive(showAdsIcon);
	}

    public void OnRiskBtnClick() // X2
    {
        GameData.RememberDoubleMoney();

        DecisionBtnClicked();
    }

    // pro version = save money
    // free version = save money after a rewarded video
    public void OnSaveMoneyBtnClick(){

        if(GameManager.isProVersion){
            SaveStuff();
		}
        else{
            // The handler removes itself on its first result, so each subscription handles a
            // single video outcome.
            ADS.OnRewardedVideoResult += ADS_OnRewardedVideoResult;
            ADS.instance.ShowRewardedVideo();
		}
        
        // Runs right away in both branches, so the popup closes before any video result arrives.
        DecisionBtnClicked();
	}

    void ADS_OnRewardedVideoResult(bool success){
        ADS.OnRewardedVideoResult -= ADS_OnRewardedVideoResult;

        if(success){
            SaveStuff();
		}
	}

    void DecisionBtnClicked(){
        closePopUpBtnClick();

        SFXManager.instance.PlayClickSFX();
        SFXManager.instance.PlaySaveInfoSFX();

    }

    /// <summary>
    /// Converts session currency to permanent, saves the session and then shows the success popup.
    /// </summary>
    void SaveStuff(){
        ZenroTia.Bank.instance.ConvertSessionCurrencyToPermanent();
        Quasatec.BulletManager.instance.SaveSession();

        SuccessfulBankInPopUp.inst.Show();

	}

}
