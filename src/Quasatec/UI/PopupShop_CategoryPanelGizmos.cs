/*
 * Shows a rotating offer of two or three randomly picked known-price ammo products, which persists
 * between sessions through PopupShop_GizmosTimer. On Show, if the saved 30-minute period is over,
 * a new list is drawn and saved; otherwise the saved list is rebuilt. The timer reports the
 * seconds left once per second, which appear as mm:ss, and at zero or below the panel refreshes
 * itself. A bought item is removed from the saved list without resetting the period. Non-pro
 * players can refresh early by watching a rewarded video; pro players can refresh by paying
 * priceRefreshPro of the main currency.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenroTia;
using Quasatec.Shop;

namespace Quasatec.UI{
    public class PopupShop_CategoryPanelGizmos : PopupShop_CategoryPanel
    {

        [Space(6)]
        public PopupShop_ItemGizmos itemPref;

        [Space(6)]
        public Text textTimer;

        [Space(6)]
        public GameObject refreshListBtnTrial;
        public GameObject refreshListBtnPro;

        public Text textPriceRefreshListBtn;
        public int priceRefreshPro = 500;
        
        /// <summary>
        /// Created in Awake, which Unity runs before OnEnable on the same object, so the
        /// subscription in OnEnable finds it set.
        /// </summary>
        private PopupShop_GizmosTimer timer;

        void Awake()
        {
            Initialize();
        }

        void Initialize()
        {
            timer = new PopupShop_GizmosTimer(this);
        }

        void OnEnable()
        {
            timer.OnInfoUpdated += Timer_OnInfoUpdated;
            PopupShop_ItemGizmos.OnGizmosBought += ItemGizmos_OnGizmosBought;
        }

        /// <summary>
        /// For 754 seconds this shows 12 and 34, formatted as "12:34"; for 65 seconds it shows
        /// "01:05". At zero or below, a forced refresh saves the current time as the new period
        /// start and restarts the countdown.
        /// </summary>
        private void Timer_OnInfoUpdated(int seconds)
        {

            if (seconds > 0)
            {
                int minutes = seconds / 60;
                int remainder = seconds % 60;

                string minutesText = minutes < 10 ? "0" + minutes.ToString() : minutes.ToString();
                string secondsText = remainder < 10 ? "0" + remainder.ToString() : remainder.ToString();
                textTimer.text = minutesText + ":" + secondsText;
            }
            else
            {
                Refresh(true);
            }
        }

        private void ItemGizmos_OnGizmosBought(PopupShop_ItemGizmos itemGizmos)
        {
            // The saved list is rebuilt from prefs, the bought product is removed from it, and it
            // is saved again with forceRefreshed false. That keeps the period start on its
            // original grid, so the countdown is not reset.
            List<ShopProductAmmo> savedAmmoProductsList = timer.LoadGizmosList();
            savedAmmoProductsList.Remove(itemGizmos.GetProduct());

            Debug.Log("Items count: " + savedAmmoProductsList.Count);

            timer.SaveNewInfo(savedAmmoProductsList, false);

            // The bought row destroys itself after raising the event, so the placeholder is added
            // only once the last offer is gone.
            if (savedAmmoProductsList.Count == 0)
            {
                CreateEmptyPlain();
            }
        }

        void OnDisable()
        {
            timer.OnInfoUpdated -= Timer_OnInfoUpdated;
            PopupShop_ItemGizmos.OnGizmosBought -= ItemGizmos_OnGizmosBought;
        }

        public override void Show()
        {
            base.Show();
            Setup();
        }

        void Setup()
        {
            
            // timeIsOver reads PlayerPrefs each time it is checked.
            if (timer.timeIsOver)
            {
                // If nothing was ever saved, the new period starts now. Otherwise, the start is
                // moved back onto the 30-minute grid of the old saved start.
                bool forceRefreshed = timer.ItIsFirstTime();
                Refresh(forceRefreshed);
            }
            else
            {
                LoadFromPast();
            }

            SetupRefreshBtns();
        }

        void Refresh(bool forceRefreshed)
        {
            Clean();
            // The countdown routine reads the saved start time only once, when it starts, so it is
            // stopped here and restarted only after SaveNewInfo has written the new time.
            timer.Stop();

            List<ShopProductAmmo> randomAmmoList = GetRandomGizmosList();

            if (randomAmmoList.Count > 0)
            {
                foreach (ShopProductAmmo productAmmo in randomAmmoList)
                {
                    CreateItem(productAmmo);
                }
            }
            else
            {
                CreateEmptyPlain();
            }

            timer.SaveNewInfo(randomAmmoList, forceRefreshed);
            timer.Start();
        }

        void LoadFromPast()
        {
            Clean();
            timer.Stop();
        
            List<ShopProductAmmo> randomAmmoList = timer.LoadGizmosList();

            if (randomAmmoList.Count > 0)
            {
                foreach (ShopProductAmmo productAmmo in randomAmmoList)
                {
                    CreateItem(productAmmo);
                }
            }
            else
            {
                CreateEmptyPlain();
            }

            timer.Start();
        }

        /// <summary>
        /// Picks 2 or 3 distinct products from the known-price ammo; Random.Range with ints
        /// excludes its upper bound, hence max + 1. Each pick is removed from the pool to prevent
        /// duplicates, so a pool of one gives one item and an empty pool gives an empty list.
        /// </summary>
        List<ShopProductAmmo> GetRandomGizmosList()
        {
            ShopProduct[] basicAmmoList = ZenroTia.ShopBase.instance.GetProductsOfCategory(ProductCategory.Ammo);

            List<ShopProduct> basicAmmoKnownPaymentType = new List<ShopProduct>();

            foreach(ShopProduct ammo in basicAmmoList)  
            {
                if (ammo.paymentType == PaymentType.KnownPrice)
                {
                    basicAmmoKnownPaymentType.Add(ammo as ShopProductAmmo);
                }
            }

            int min = 2;
            int max = 3;

            int choisenCount = Random.Range(min, max + 1);

            List<ShopProductAmmo> resultList = new List<ShopProductAmmo>();

            for (int i = 0; i < choisenCount && basicAmmoKnownPaymentType.Count > 0; i++)
            {
                int index = Random.Range(0, basicAmmoKnownPaymentType.Count);
                resultList.Add(basicAmmoKnownPaymentType[index] as ShopProductAmmo);
                basicAmmoKnownPaymentType.RemoveAt(index);
            }

            return resultList;

        }

        void CreateItem(ShopProductAmmo productAmmo)
        {
            PopupShop_ItemGizmos itemScript = Instantiate(itemPref, itemsContainer);
            itemScript.Setup(productAmmo);
        }

        public void OnRefreshBtnClick()
        {

            // Non-pro: listen for the rewarded video result, then show the video; the handler
            // unsubscribes on its first result.
            if (!GameManager.isProVersion)
            {
                ADS.OnRewardedVideoResult += ADS_OnRewardedVideoResult;
                ADS.instance.ShowRewardedVideo();
            }
            else
            {
                // Pro: with too little currency the click does nothing; otherwise the price is
                // spent and the list is force-refreshed.
                if (Bank.instance.IsEnoughMainCurrency(priceRefreshPro))
                {
                    Bank.instance.SpendMainCurrency(priceRefreshPro);
                    Refresh(true);
                }
            }

        }

        private void ADS_OnRewardedVideoResult(bool success)
        {
            ADS.OnRewardedVideoResult -= ADS_OnRewardedVideoResult;

            if (success)
            {
                Refresh(true);
            }
        }

        [ContextMenu("Clean prefs")]
        public void DeletePrefs()
        {
            // A temporary timer is created just to delete the saved key, so this editor menu item
            // works even when Awake has not run.
            PopupShop_GizmosTimer script = new PopupShop_GizmosTimer(this);
            script.CleanInfo();
        }

        void SetupRefreshBtns()
        {
            // Only one of the two refresh buttons is active, depending on
            // GameManager.isProVersion.
            refreshListBtnTrial.SetActive(!GameManager.isProVersion);
            refreshListBtnPro.SetActive(GameManager.isProVersion);

            textPriceRefreshListBtn.text = priceRefreshPro.ToString();
        }

    }
}
