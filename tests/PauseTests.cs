/*
 * Exercises the run's pause popup, the settings screen, language choice, progress reset, scene
 * music, menu links and the quit dialogue. It taps through scenes with Play and asserts on
 * singletons, prefs and the engine's records: AudioSource.played, Application.openedUrls and
 * quitRequested. Paused builds the shared starting state by arriving home, opening the level
 * scheme, continuing into a run and tapping pause. Log wraps Engine.log for the length of one
 * action to collect every line while still forwarding each one.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZenroTia;

namespace Game.Tests
{
    public class PauseTests
    {
        static GameObject Find(string name) => Engine.Find(name);
        /// <summary>
        /// Reads the text of a button's Label child, the part that localization changes.
        /// </summary>
        static string Text(string button) => Find(button).transform.Find("Label").GetComponent<Text>().text;

        // In a run, the HUD's pause button.
        static Play Paused()
        {
            var play = Play.Home();
            // Each wait lets a popup or the scene load finish before the next tap.
            play.Run("tap NewsCloseBtn", "tap ExitPlayTrigger", "wait 1", "tap ContinueBtn", "wait 1", "tap PauseBtn", "wait 0.5");
            return play;
        }

        static List<string> Log(System.Action run)
        {
            var lines = new List<string>();
            // Keeps the previous sink so the wrapper can forward to it, and so finally can put it
            // back even when the action throws.
            var saved = Engine.log;
            Engine.log = s => { lines.Add(s); saved(s); };
            try { run(); } finally { Engine.log = saved; }
            return lines;
        }

        [Fact]
        public void PauseStopsTheGameAndBothResumesStartItAgain()
        {
            var play = Paused();
            var player = Control.instance.transform;
            // The player's x is recorded while paused, for comparison after stick input.
            float x = player.position.x;
            Assert.True(PausePopUp.inst.isShown);
            Assert.True(PauseManager.IsPaused);
            Assert.Equal(0f, Time.timeScale);

            play.Run("axis 1 0", "wait 0.5");
            // Stick input during the pause must not move the player: x is unchanged to two
            // decimals.
            Assert.Equal(x, player.position.x, 2);

            play.Run("tap ResumeBtn", "wait 0.5");
            Assert.False(PausePopUp.inst.isShown);
            Assert.Equal(1f, Time.timeScale);
            play.Run("wait 0.5");
            // After resuming, the held stick moves the player more than one unit in half a second.
            Assert.True(player.position.x > x + 1f);

            play.Run("axis 0 0");
            // Pauses again through the HUD handler directly, so that the background tap can be
            // checked as the second way to resume.
            ScreenGamePlay.inst.pauseBtnClick();
            play.Run("wait 0.5", "tap PauseBackground", "wait 0.5");
            Assert.False(PausePopUp.inst.isShown);
            Assert.False(PauseManager.IsPaused);
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void APauseWithoutAnAnimatorClosesAndResumes()
        {
            var play = Paused();
            // With no animator the popup must still close and resume the game without throwing.
            PausePopUp.inst.anim = null;
            play.Run("tap ResumeBtn", "wait 0.5");

            Assert.False(PausePopUp.inst.isShown);
            Assert.Null(Find("ResumeBtn"));
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void GoHomeUnpausesAndLoadsHome()
        {
            var play = Paused();
            play.Run("tap GoHomeBtn", "wait 1");

            Assert.Equal("04 HOME", SceneManager.GetActiveScene().name);
            Assert.Null(Find("PausePopUp(Clone)"));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void RestartResetsLivesSaveMeAndSessionCoinsAndReloadsTheFloor()
        {
            var play = Paused();
            // After Hit(7) the player is at 3 lives. The save-me shot and 40 session coins are
            // also set up so that the restart has all of them to undo.
            Control.instance.Hit(7);
            SaveMeSystem.instance.Shot();
            Bank.instance.AddMainCurrencySession(40);
            Assert.Equal(3, Control.lifes);

            play.Run("tap RestartBtn", "wait 1");

            Assert.Equal("game", SceneManager.GetActiveScene().name);
            // Restart must bring lives and armor back to 5, clear the save-me flag and the session
            // coins, and reload the game scene.
            Assert.Equal(5, Control.lifes);
            Assert.Equal(5, Control.armor);
            Assert.False(SaveMeSystem.alreadyUsed);
            Assert.Equal(0, Bank.mainCurrencySession);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void TheSoundButtonMutesAndUnmutesMusicAndEffectsAndSavesTheState()
        {
            var play = Paused();
            var music = Find("OST").GetComponent<AudioSource>();
            var icon = Find("SoundsBtn").transform.Find("Icon").GetComponent<Image>();
            Assert.Same(PausePopUp.inst.soundsActiveSprite, icon.sprite);

            play.Run("tap SoundsBtn");
            Assert.False(SoundManager.isActiveSounds);
            // Muting is saved as SOUNDS_STATE 0 and unmuting as 1.
            Assert.Equal(0, PlayerPrefs.GetInt("SOUNDS_STATE"));
            Assert.False(music.enabled);
            Assert.Same(PausePopUp.inst.soundsInactiveSprite, icon.sprite);
            // AudioSource.played lists started clips by name, so an unchanged count over the
            // settings round trip means no sound played while muted.
            int played = AudioSource.played.Count;
            play.Run("tap PauseSettingsBtn", "wait 0.5", "tap CloseBtn", "wait 0.5");
            Assert.Equal(played, AudioSource.played.Count);

            play.Run("tap SoundsBtn");
            Assert.Equal(1, PlayerPrefs.GetInt("SOUNDS_STATE"));
            Assert.True(music.enabled);
            // Unmuting restarts the run's music with the dungeon theme.
            Assert.StartsWith("dungeon_theme", AudioSource.played.Last());
            Assert.Same(PausePopUp.inst.soundsActiveSprite, icon.sprite);
        }

        [Fact]
        public void SettingsOpensFromTheMenuHomeAndPauseAndItsSlidersSetAndSaveTheVolumes()
        {
            // Settings is reached from three places: the menu, home and the pause popup.
            var play = new Play();
            play.Run("tap SettingsBtn", "wait 0.5");
            Assert.True(SettingsScreen.inst.isShown);

            play = Play.Home();
            play.Run("tap NewsCloseBtn", "tap SettingsBtn", "wait 0.5");
            Assert.True(SettingsScreen.inst.isShown);

            play = Paused();
            play.Run("tap PauseSettingsBtn", "wait 0.5");
            Assert.True(SettingsScreen.inst.isShown);
            // The music slider starts at 0.5 on a fresh prefs file.
            Assert.Equal(0.5f, SettingsScreen.inst.musicBar.value);

            // The log captures the effect played on close, which must report the new SFX volume of
            // 0.8, while the music volume goes straight to the OST source.
            var log = Log(() => play.Run("slide MusicSlider 0.2", "slide SFXSlider 0.8", "tap CloseBtn"));
            Assert.Equal(0.2f, Find("OST").GetComponent<AudioSource>().volume, 3);
            Assert.Equal(0.2f, PlayerPrefs.GetFloat("MUSIC_VOLUME"), 3);
            Assert.Equal(0.8f, PlayerPrefs.GetFloat("SFX_VOLUME"), 3);
            Assert.Contains("[audio] play interact (obj: SFXManager, volume 0.8)", log);
        }

        [Fact]
        public void LanguageButtonsRetranslateEveryShownTextAndTheNextStartKeepsTheLanguage()
        {
            var play = new Play();
            // Choosing Russian must retranslate texts already on screen and save the language
            // name.
            play.Run("tap SettingsBtn", "wait 0.5", "tap RussianBtn");

            Assert.Equal("ИГРАТЬ", Text("StartBtn"));
            Assert.Equal("ОК", Text("CloseBtn"));
            Assert.Equal("Russian", PlayerPrefs.GetString("LANGUAGE"));

            // After the restart the saved language applies from the first screen on.
            play.Restart();
            Assert.Equal("ИГРАТЬ", Text("StartBtn"));
            play.Run("tap SettingsBtn", "wait 0.5", "tap EnglishBtn");
            Assert.Equal("PLAY", Text("StartBtn"));
        }

        [Fact]
        public void ASavedGermanLanguageShowsTheSettingsInGerman()
        {
            // The saved language is read at boot, so German settings text shows without any tap.
            var play = new Play(before: () => PlayerPrefs.SetString("LANGUAGE", "German"));
            play.Run("tap SettingsBtn", "wait 0.5");
            Assert.Equal("FORTSCHRITT ZURÜCKSETZEN", Text("ResetBtn"));
        }

        [Fact]
        public void AnUnlistedSystemLanguageFallsBackToEnglishAndAMissingKeyShowsEmpty()
        {
            var play = new Play();
            // With no saved language and a system language outside the list, the game picks
            // English and saves it.
            PlayerPrefs.DeleteKey("LANGUAGE");
            Application.systemLanguage = SystemLanguage.Unknown;
            play.Run("tap StartBtn", "tap OkBtn", "wait 0.5");

            Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
            Assert.Equal("English", PlayerPrefs.GetString("LANGUAGE"));
            Assert.Equal("Hi, I'm Robo! Let me show you around.", Find("Speech").GetComponent<Text>().text);
            // An unknown key gives "EMPTY" rather than the key itself.
            Assert.Equal("EMPTY", LocalizationDictionary.GetWords("ID_NO_SUCH_KEY"));
        }

        [Fact]
        public void AChineseSystemLanguageStartsInChinese()
        {
            var play = new Play();
            PlayerPrefs.DeleteKey("LANGUAGE");
            // Simplified Chinese as the system language selects Chinese and saves it.
            Application.systemLanguage = SystemLanguage.ChineseSimplified;
            play.Run("tap StartBtn", "tap OkBtn", "wait 0.5");
            Assert.Equal("Chinese", PlayerPrefs.GetString("LANGUAGE"));
            Assert.Equal("开始", LocalizationDictionary.GetWords("ID_PLAY"));

            Application.systemLanguage = SystemLanguage.ChineseTraditional;
            // A new Localization component must also map Traditional Chinese to Chinese.
            Assert.Equal(Language.Chinese, new GameObject("Localization").AddComponent<Localization>().language);
        }

        [Fact]
        public void TheOldLocalizationAnswersTheKeyWhileItDownloadsAndReadsPastABadRow()
        {
            var play = new Play();
            var localization = new GameObject("Localization").AddComponent<Localization>();
            // Before any table is parsed, GetWord returns the key it was given.
            Assert.Equal("ID_PLAY", localization.GetWord("ID_PLAY"));

            // The ID_A row has an extra comma in "Hello, you". ID_B, which comes after it, must
            // still be read.
            localization.ParseText("ID,ENG,RUS,CHN,KOR,JPN,ESP,FRA,GER\nID_A,Hello, you,-,-,-,-,-,-,-\nID_B,Bye,-,-,-,-,-,-,-\n");
            Assert.Equal("Bye", localization.GetWord("ID_B"));
        }

        [Fact]
        public void ResetProgressGoesBackToLevelOneFloorOne()
        {
            // The saved level 4 and floor 3 are seeded before boot; the reset must set both back
            // to 1, in memory and in prefs.
            var play = Play.Home(() => { PlayerPrefs.SetInt("level", 4); PlayerPrefs.SetInt("levelFloor", 3); });
            Assert.Equal(4, LevelConfigMan.instance.getLevel());

            play.Run("tap NewsCloseBtn", "tap SettingsBtn", "wait 0.5", "tap ResetBtn");

            Assert.Equal(1, LevelConfigMan.instance.getLevel());
            Assert.Equal(1, LevelConfigMan.instance.getLevelFloor());
            Assert.Equal(1, PlayerPrefs.GetInt("levelFloor"));
        }

        [Fact]
        public void EachSceneGetsItsMusicAndAPlayerGoesThroughItsShuffledTracks()
        {
            var play = Play.Home();
            // Home plays the menu theme.
            Assert.StartsWith("menu_theme", AudioSource.played.Last());

            play.Run("tap NewsCloseBtn", "tap ExitPlayTrigger", "wait 1", "tap ContinueBtn", "wait 1");
            Assert.Equal("game", SceneManager.GetActiveScene().name);
            // The dungeon's sounds (doors) play between the tracks.
            Assert.StartsWith("dungeon_theme", AudioSource.played.Last(c => c.Contains("_theme")));

            // first indexes the dungeon track. In the next 250 seconds exactly two more theme
            // starts must follow it: a different track, then the first one again.
            int first = AudioSource.played.FindLastIndex(c => c.Contains("_theme"));
            play.Run("wait 250");
            var next = AudioSource.played.Skip(first).Where(c => c.Contains("_theme")).ToList();
            Assert.Equal(3, next.Count);
            Assert.NotEqual(next[0], next[1]);
            Assert.Equal(next[0], next[2]);
        }

        [Fact]
        public void MenuLinksOpenTheirPages()
        {
            var play = new Play();
            // The URLs are recorded in tap order; the third link is on the screen opened by
            // StartBtn.
            play.Run("tap TwitterBtn", "tap InstagramBtn", "tap StartBtn", "wait 0.5", "tap LinkBtn");

            Assert.Equal(new[] { "https://twitter.com/example_studio", "https://www.instagram.com/example_artist/", "https://example.com/privacy" },
                Application.openedUrls);
        }

        [Fact]
        public void EscapeAsksBeforeQuittingUnlessTheLevelSchemeIsOpen()
        {
            var play = Play.Home();
            // The first Escape only closes the open scheme, so the exit dialogue stays hidden.
            play.Run("tap NewsCloseBtn", "tap ExitPlayTrigger", "wait 1", "key Escape", "wait 0.5");
            Assert.False(Find("ExitDialogue(Clone)").GetComponent<ExitDialogue>().isShown);

            // With the scheme gone, the next Escape shows the quit question.
            play.Run("wait 1", "key Escape", "wait 0.5");
            var dialogue = Find("ExitDialogue(Clone)").GetComponent<ExitDialogue>();
            Assert.True(dialogue.isShown);
            Assert.Equal("Quit the game?", Find("Question").GetComponent<Text>().text);
            play.Run("tap ExitNoBtn", "wait 0.5");
            Assert.False(dialogue.isShown);
            // No keeps the game running; only Yes sets quitRequested.
            Assert.False(Application.quitRequested);

            play.Run("key Escape", "wait 0.5", "tap ExitYesBtn");
            Assert.True(Application.quitRequested);
        }
    }
}
