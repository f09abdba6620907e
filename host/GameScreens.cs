// The dungeon's screens: the win popup (floor or level complete) and the floor readouts (cleared rooms, current room,
// level and floor).
using Quasatec.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static PopupWin PopupWinPrefab()
        {
            // The screen is created and typed before the Prefab call. The builder fills its fields
            // through the captured screen variable.
            var screen = AdapterScreen<PopupWin>("PopupWin");
            screen.type = ScreenType.PopupWin;
            Prefab(() =>
            {
                var panel = Go("Panel", screen.transform);
                screen.nextBossMarker = Go("NextBossMarker", panel.transform).AddComponent<PopupWin_BossMarker>();
                screen.nextBossMarker.marker = Go("BossIcon", screen.nextBossMarker.transform);
                screen.textFloorNumber = Label(panel.transform, "FloorNumber", "");
                screen.moneyValue = Label(panel.transform, "Money", "");
                screen.gizmoContainer = Go("Gizmos", panel.transform).transform;
                // The separator and the gizmo item are created without a parent, unlike the
                // panel's children.
                screen.horizontalSeperator = Go("Separator").transform;
                screen.itemPref = Go("AmmoGizmo").AddComponent<PopupWin_ItemGizmo>();
                screen.itemPref.imgIcon = screen.itemPref.gameObject.AddComponent<Image>();
                screen.itemPref.textValue = Label(screen.itemPref.transform, "AmmoCount", "");

                var resume = Button(panel.transform, "WinResumeBtn", screen.OnResumeBtnClick);
                var saveResume = Button(panel.transform, "SaveResumeBtn", screen.OnSaveAndResumeBtnClick);
                var saveHome = Button(panel.transform, "SaveHomeBtn", screen.OnSaveAndGoHomeBtnClick);
                // These two fields are set by name through Set. The compiler cannot check these
                // strings, so renaming the fields in PopupWin must be matched here.
                Set(screen, "saveResumePanel", PricePanel(saveResume.transform));
                Set(screen, "saveHomePanel", PricePanel(saveHome.transform));
                // The three resume and save buttons form one group for a finished floor. The
                // go-home button alone stands for a finished level.
                screen.floorsCompleteBtns = new[] { resume.gameObject, saveResume.gameObject, saveHome.gameObject };
                screen.levelCompleteBtn = Button(panel.transform, "LevelCompleteBtn", screen.OnGoHomeBtnClick).gameObject;
            });
            return screen;
        }

        // The price shown on a save button: one for the trial version, one for pro.
        static PricePanel PricePanel(Transform parent)
        {
            var panel = Go("PricePanel", parent).AddComponent<PricePanel>();
            // Trial and pro get the same layout: a child holding Title and Price labels and an
            // Icon image.
            PricePanel.Price Price(string name)
            {
                var g = Go(name, panel.transform);
                return new PricePanel.Price { priceObject = g, textTitle = Label(g.transform, "Title", ""), textPrice = Label(g.transform, "Price", ""), imageIcon = Go("Icon", g.transform).AddComponent<Image>() };
            }
            panel.priceTrial = Price("Trial");
            panel.pricePro = Price("Pro");
            return panel;
        }

        /// <summary>
        /// Three shower components share one FloorInfo object. Each is given its own labels under
        /// it.
        /// </summary>
        static void FloorInfo(Transform canvas)
        {
            var info = Go("FloorInfo", canvas);
            info.AddComponent<ClearedRoomsShower>().clearedRoomsText = Label(info.transform, "ClearedRooms", "");
            info.AddComponent<CurrRoomShower>().currRoomText = Label(info.transform, "CurrentRoom", "");
            var shower = info.AddComponent<LevelAndFloorShower>();
            shower.levelText = Label(info.transform, "Level", "");
            shower.levelFloorText = Label(info.transform, "Floor", "");
        }
    }
}
