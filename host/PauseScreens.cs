// The pause popup of a run (ScreenGamePlay's pause button opens it): sound, settings, go home, restart, resume.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        // For the GameplayCanvas of a scene with a pause button; SettingsScreenPrefab() goes with it (its settings button).
        public static PausePopUp PausePopUpPrefab()
        {
            var screen = Screen<PausePopUp>("PausePopUp");
            screen.soundsActiveSprite = Assets.Sprite("sounds_on");
            screen.soundsInactiveSprite = Assets.Sprite("sounds_off");
            Prefab(() =>
            {
                // A tap beside the panel resumes too.
                var back = Go("PauseBackground", screen.transform).AddComponent<ClosePausePopUp>();
                back.gameObject.AddComponent<Button>().onClick.AddListener(back.click);
                var panel = Go("Panel", screen.transform);
                Label(panel.transform, "Title", "PAUSE", "ID_PAUSE");
                var sounds = Button(panel.transform, "SoundsBtn", screen.soundsBtnClick, "ID_SOUNDS");
                screen.soundsBtnIcon = Go("Icon", sounds.transform).AddComponent<Image>();
                Button(panel.transform, "PauseSettingsBtn", screen.settingsBtnClick, "ID_SETTINGS");
                Button(panel.transform, "GoHomeBtn", screen.OnGoHomeBtnClick, "ID_HOME");
                Button(panel.transform, "RestartBtn", screen.OnRestartBtnClick, "ID_RESTART");
                Button(panel.transform, "ResumeBtn", screen.closePopUpBtnClick, "ID_CONTINUE");
            });
            return screen;
        }
    }
}
