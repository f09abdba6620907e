// The run's defeat screens: the popup that offers a last chance (a rewarded video, or free in the pro version), the
// last chance's timer, and the final defeat that halves the run's coins and ammo and goes home.
using Quasatec.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Screen&lt;DefeatPopUp&gt; makes the screen object first, so the lambda passed to Prefab
        /// can hang the panel and button under it; the method hands back that screen, not anything
        /// the lambda builds.
        /// </summary>
        static DefeatPopUp DefeatPopUpPrefab()
        {
            var screen = Screen<DefeatPopUp>("DefeatPopUp");
            Prefab(() =>
            {
                var panel = Go("Panel", screen.transform);
                Label(panel.transform, "Title", "YOU DIED");
                // The button's click goes straight to the screen's own lastChanceBtnClick, and the
                // ads icon is made as the button's child so it is drawn on the button.
                screen.lastChanceBtn = Button(panel.transform, "LastChanceBtn", screen.lastChanceBtnClick);
                screen.adsIcon = Go("AdsIcon", screen.lastChanceBtn.transform).AddComponent<Image>();
            });
            return screen;
        }

        static LastChanceScreen LastChanceScreenPrefab()
        {
            // Base is kept in baseObject, so the hint label and the timer circle under it can be
            // shown or hidden together.
            var screen = Screen<LastChanceScreen>("LastChanceScreen");
            Prefab(() =>
            {
                screen.baseObject = Go("Base", screen.transform);
                Label(screen.baseObject.transform, "Hint", "LAST CHANCE: HIT AN ENEMY");
                screen.timerCircle = Go("TimerCircle", screen.baseObject.transform).AddComponent<Image>();
            });
            return screen;
        }

        static PopupDefeat PopupDefeatPrefab()
        {
            // Unlike the other two defeat screens this one is an adapter screen, and its
            // ScreenType is set before the content is built.
            var screen = AdapterScreen<PopupDefeat>("PopupDefeat");
            screen.type = ScreenType.PopupDefeatCompletely;
            Prefab(() =>
            {
                var panel = Go("Panel", screen.transform);
                screen.textFloorNumber = Label(panel.transform, "FloorNumber", "");
                screen.moneyValue = Label(panel.transform, "Money", "");
                // The decrease routine is put on the money label's own object and pointed at that
                // same Text, so it drives the number it sits on.
                screen.moneyRoutine = screen.moneyValue.gameObject.AddComponent<PopupDefeat_DecreaseValueRoutine>();
                screen.moneyRoutine.textValue = screen.moneyValue;
                screen.gizmoContainer = Go("Gizmos", panel.transform).transform;
                // The separator and the ammo gizmo are made at the root rather than under the
                // panel.
                screen.horizontalSeperator = Go("Separator").transform;
                screen.itemPref = Go("AmmoGizmo").AddComponent<PopupWin_ItemGizmo>();
                screen.itemPref.imgIcon = screen.itemPref.gameObject.AddComponent<Image>();
                screen.itemPref.textValue = Label(screen.itemPref.transform, "AmmoCount", "");
                // Each gizmo's count label gets its own decrease routine, wired the same way as
                // the money label.
                screen.itemPref.gameObject.AddComponent<PopupDefeat_DecreaseValueRoutine>().textValue = screen.itemPref.textValue;
                Button(panel.transform, "DefeatHomeBtn", screen.OnGoHomeBtnClick, "ID_HOME");
            });
            return screen;
        }
    }
}
