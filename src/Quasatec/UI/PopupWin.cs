/*
 * Win popup shown after a floor or level is cleared. Show fills in the boss marker, the floor
 * label, the session money, a row of ammo counts, the bottom buttons for a floor or a boss room,
 * and two save offers priced at proComission percent. Each button raises the static OnClosed event
 * with its closing type, hides the popup, and loads the home scene or the game scene. The save
 * buttons charge pro players a share of session money; other players must first watch a rewarded
 * video.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZenroTia;
using Quasatec;

namespace Quasatec.UI
{
    public class PopupWin : UIScreenAdapter
    {
        public delegate void PopupCloseHandler(ClosePopupWinType closingType);
        public static event PopupCloseHandler OnClosed;
        public enum ClosePopupWinType
        {
            None,
            GoHome,
            Resume,
        }

        public PopupWin_BossMarker nextBossMarker;

        [Space(6f)]
        public PopupWin_ItemGizmo itemPref;
        public Transform horizontalSeperator;
        public Transform gizmoContainer;

        [Space(6f)]
        public Text textFloorNumber;

        [Space(6f)]
        public Text moneyValue;

        /// <summary>
        /// Shown outside boss rooms, while levelCompleteBtn is shown only in boss rooms.
        /// </summary>
        public GameObject[] floorsCompleteBtns;
        public GameObject levelCompleteBtn;

        [Space(6f)]
        [SerializeField] private PricePanel saveHomePanel;
        [SerializeField] private PricePanel saveResumePanel;
        /// <summary>
        /// Percentage of session money that pro players pay to save. Both price panels also display
        /// it, for example as -15%.
        /// </summary>
        [SerializeField] int proComission = 15;

        public override void Show()
        {
            base.Show();
            InitBossMarker();
            InitFloorNumber();
            InitMoney();
            InitGizmos();
            InitBottomBtns();
            InitPricePanels();
        }

        void InitBossMarker()
        {
            if (LevelConfigMan.instance.isRoomBeforeBoss) nextBossMarker.Activate();
            else nextBossMarker.Deactivate();
        }


        protected void InitFloorNumber()
        {
            bool isBossRoom = LevelConfigMan.instance.isBossRoom;
            // In a boss room the label is hidden, but its text is still filled.
            textFloorNumber.gameObject.SetActive(!isBossRoom);

            int floor = LevelConfigMan.instance.getLevelFloor();
            int floorCount = LevelConfigMan.instance.GetLevelFloorsCount();
            // Example: floor 3 of 5 gives the localized floor word followed by 3/5.
            textFloorNumber.text = LocalizationDictionary.GetWords("ID_FLOOR") + " " + floor + "/" + floorCount;
        }

        protected void InitMoney()
        {
            string text = Bank.mainCurrencySession.ToString();
            moneyValue.text = text;
        }

        protected void InitGizmos()
        {
            var bulletTypes = CollectableAmmoManager.instance.GetCurrentSettingBulletTypes();

            // Makes one item per bullet type with a separator between neighbours, so n types give
            // n items and n-1 separators. The array must not be empty, since its last element is
            // read after the loop.
            for (int i = 0; i < bulletTypes.Length - 1; i++)
            {
                CreateGizmoItem(bulletTypes[i]);
                Instantiate(horizontalSeperator, gizmoContainer);
            }
            CreateGizmoItem(bulletTypes[bulletTypes.Length - 1]);
        }

        void CreateGizmoItem(BulletType bulletType)
        {
            var item = Instantiate(itemPref, gizmoContainer);
            item.Setup(bulletType);
        }

        void InitBottomBtns()
        {
            bool isBossRoom = LevelConfigMan.instance.isBossRoom;

            foreach (var obj in floorsCompleteBtns)
            {
                obj.SetActive(!isBossRoom);
            }

            levelCompleteBtn.SetActive(isBossRoom);
        }


        void InitPricePanels()
        {
            string title = LocalizationDictionary.GetWords("ID_SAVE_HOME");
            string title2 = LocalizationDictionary.GetWords("ID_SAVE_RESUME");
            // Both panels get the same commission text; PricePanel decides whether the pro or the
            // trial layout is visible.
            string price = "-" + proComission.ToString() + "%";
            saveHomePanel.SetPrice(title, price);
            saveResumePanel.SetPrice(title2, price);
        }

        public void OnResumeBtnClick()
        {
            // A plain resume saves nothing, so GoToTheNextFloor advances the floor in memory only.
            NotifyAboutScreenClosed(ClosePopupWinType.None);
            Hide();
            GoToTheNextFloor(false);
        }

        public void OnSaveAndResumeBtnClick()
        {
            if (GameManager.isProVersion)
            {
                // Example: 200 session money at 15% costs 30. If the player cannot pay, nothing
                // happens and the popup stays open.
                int cost = Mathf.RoundToInt(Bank.mainCurrencySession * (proComission / 100f));
                if (Bank.instance.IsEnoughMainCurrencySession(cost))
                {
                    Bank.instance.SpendMainCurrencySession(cost);
                    NotifyAboutScreenClosed(ClosePopupWinType.Resume);
                    SaveEverything();
                    Hide();
                    GoToTheNextFloor(true);
                }
            }
            else
            {
                // The handler is subscribed before the video is shown and unsubscribes itself on
                // the first result, so it runs once per click.
                ADS.OnRewardedVideoResult += SaveAndResume_OnRewardedVideoResult;
                ADS.instance.ShowRewardedVideo();
            }
        }

        private void SaveAndResume_OnRewardedVideoResult(bool success)
        {
            ADS.OnRewardedVideoResult -= SaveAndResume_OnRewardedVideoResult;

            NotifyAboutScreenClosed(ClosePopupWinType.Resume);

            // A failed video still closes the popup and resumes, just without saving, so the floor
            // is advanced in memory instead.
            if (success) SaveEverything();

            Hide();
            GoToTheNextFloor(success);
        }

        public void OnSaveAndGoHomeBtnClick()
        {
            if (GameManager.isProVersion)
            {
                int cost = Mathf.RoundToInt(Bank.mainCurrencySession * (proComission / 100f));
                if (Bank.instance.IsEnoughMainCurrencySession(cost))
                {
                    Bank.instance.SpendMainCurrencySession(cost);
                    NotifyAboutScreenClosed(ClosePopupWinType.GoHome);
                    SaveEverything();
                    Hide();
                    GoHome();
                }
            }
            else
            {
                ADS.OnRewardedVideoResult += SaveAndGoHome_OnRewardedVideoResult;
                ADS.instance.ShowRewardedVideo();
            }
        }

        void SaveAndGoHome_OnRewardedVideoResult(bool success)
        {
            ADS.OnRewardedVideoResult -= SaveAndGoHome_OnRewardedVideoResult;

            NotifyAboutScreenClosed(ClosePopupWinType.GoHome);

            // Here a failed video goes home without saving.
            if (success) SaveEverything();
            Hide();
            GoHome();
        }

        /// <summary>
        /// Stores the session ammo, turns session money into permanent currency and saves the next
        /// floor; GoToTheNextFloor relies on this last step when save is true.
        /// </summary>
        void SaveEverything()
        {
            BulletManager.instance.SaveSession();
            Bank.instance.ConvertSessionCurrencyToPermanent();
            LevelConfigMan.instance.SaveNextFloor();
        }

        public virtual void OnGoHomeBtnClick()
        {
            // Unlike the save buttons, this path saves for free and reports None rather than
            // GoHome.
            SaveEverything();
            NotifyAboutScreenClosed(ClosePopupWinType.None);
            Hide();
            GoHome();
        }

        void NotifyAboutScreenClosed(ClosePopupWinType closingType)
        {
            if (OnClosed != null) OnClosed(closingType);
        }

        /// <summary>
        /// Advances the level by one and resets the floor to 1, both in memory and in saved data.
        /// </summary>
        void LevelOver()
        {
            int level = LevelConfigMan.instance.getLevel() + 1;
            int floor = 1;
            LevelConfigMan.instance.setLevel(level);
            LevelConfigMan.instance.setLevelFloor(floor);
            LevelConfigMan.instance.saveLevel(level);
            LevelConfigMan.instance.saveLevelFloor(floor);
        }

        protected void GoHome()
        {
            LoadingScreen.instance.LoadScene("04 HOME");
        }

        void GoToTheNextFloor(bool save)
        {
            int nextFloor = LevelConfigMan.instance.getLevelFloor() + 1;

            // After a pre-boss room, the next floor is stored as -1 instead of a number.
            if (LevelConfigMan.instance.isRoomBeforeBoss) nextFloor = -1;

            // A save has already moved on and stored the next floor (SaveEverything: LevelConfigMan.SaveNextFloor).
            if (!save) LevelConfigMan.instance.setLevelFloor(nextFloor);
            LoadingScreen.instance.LoadScene("game");        
        }
    }
}
