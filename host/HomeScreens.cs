// The screens of the home hub: update news, the level scheme (start a run), the outfit chooser and the exit dialogue.
using Quasatec.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        // A screen that shows and hides its own object (UIScreenAdapter): it needs a RectTransform.
        public static T AdapterScreen<T>(string name) where T : UiScreen
        {
            var s = Screen<T>(name);
            s.gameObject.AddComponent<RectTransform>();
            return s;
        }

        static PopupUpdateNews PopupUpdateNewsPrefab()
        {
            var screen = AdapterScreen<PopupUpdateNews>("PopupUpdateNews");
            // The news popup is built with update number 1.
            screen.updateNumber = 1;
            Prefab(() =>
            {
                screen.currentUpdatesField = Label(screen.transform, "CurrentUpdates", "");
                screen.nextUpdatesField = Label(screen.transform, "NextUpdates", "");
                Button(screen.transform, "NewsCloseBtn", screen.OnCloseBtnClick, "ID_OK");
            });
            return screen;
        }

        static LevelSchemePopup LevelSchemePopupPrefab()
        {
            // Screen is used here rather than AdapterScreen, so no RectTransform is added in this
            // method. ChooseProductPopUp below is built the same way.
            var screen = Screen<LevelSchemePopup>("LevelSchemePopup");
            Prefab(() =>
            {
                var panel = Go("Panel", screen.transform);
                screen.levelField = Label(panel.transform, "LevelTitle", "");
                var content = Go("Content", panel.transform);
                screen.schemeSlider = content.AddComponent<LevelSchemeSlider>();
                screen.container = content.AddComponent<LevelSchemeContainer>();
                // Sets 120 units of spacing between the tiles laid out in Content.
                content.AddComponent<HorizontalLayoutGroup>().spacing = 120f;
                Button(panel.transform, "ContinueBtn", screen.OnContinueBtnClick, "ID_CONTINUE");
                Button(panel.transform, "SchemeCloseBtn", screen.closePopUpBtnClick);

                // The home tile is created without a parent. Its Button calls OnHomeBtnClick on
                // the LevelSchemeHomeBtn on that same template object.
                var home = Go("HomeTile");
                screen.homeBtnPref = home.AddComponent<LevelSchemeHomeBtn>();
                screen.homeBtnPref.checkPoint = Go("CheckPoint", home.transform);
                home.AddComponent<Button>().onClick.AddListener(screen.homeBtnPref.OnHomeBtnClick);

                var tile = Go("FloorTile");
                screen.floorTilePref = tile.AddComponent<FloorTile>();
                // Its image on a child: the container keeps its own Image children when it clears the tiles.
                screen.floorTilePref.baseTileImg = Go("Base", tile.transform).AddComponent<Image>();
                screen.floorTilePref.title = Label(tile.transform, "Title", "");
                screen.floorTilePref.checkPointFlag = Go("CheckPointFlag", tile.transform);
                screen.floorTilePref.checkBoxImg = Go("CheckBox", tile.transform);
                // Both tile states take named placeholder sprites from Assets.Sprite, so repeated
                // builds share the same sprite objects.
                screen.floorTilePref.completedFloorImg = Assets.Sprite("floor_completed");
                screen.floorTilePref.notCompletedFloorImg = Assets.Sprite("floor_not_completed");

                // The boss tile template is a bare object with no components.
                screen.bossTilePref = Go("BossTile");
            });
            return screen;
        }

        static ChooseProductPopUp ChooseProductPopUpPrefab()
        {
            var screen = Screen<ChooseProductPopUp>("ChooseProductPopUp");
            Prefab(() =>
            {
                var panel = Go("Panel", screen.transform);
                screen.prodIcon = Go("Icon", panel.transform).AddComponent<Image>();
                screen.prodTitle = Label(panel.transform, "ProductTitle", "");
                screen.prodDescription = Label(panel.transform, "ProductDescription", "");
                screen.rentPanel = Go("RentPanel", panel.transform);
                // RentTimerUI sits on the screen root, but its text is inside rentPanel.
                screen.gameObject.AddComponent<RentTimerUI>().timerText = Label(screen.rentPanel.transform, "RentTimer", "");
                Button(panel.transform, "PrevProductBtn", screen.prevProductBtnClick);
                Button(panel.transform, "NextProductBtn", screen.nextProductBtnClick);
                Button(panel.transform, "ChooseBtn", screen.chooseBtnClick);
                Button(panel.transform, "ChooseCloseBtn", screen.closePopUpBtnClick);
            });
            return screen;
        }

        static ExitDialogue ExitDialoguePrefab()
        {
            var screen = Screen<ExitDialogue>("ExitDialogue");
            // The RectTransform is added directly here, as AdapterScreen does, while the screen
            // itself comes from Screen.
            screen.gameObject.AddComponent<RectTransform>();
            Prefab(() =>
            {
                var panel = Go("Panel", screen.transform);
                Label(panel.transform, "Question", "", "ID_EXIT_QUESTION");
                Button(panel.transform, "ExitYesBtn", screen.OnExitYesBtnClick, "ID_YES");
                Button(panel.transform, "ExitNoBtn", screen.OnExitNoBtnClick, "ID_NO");
            });
            return screen;
        }
    }
}
