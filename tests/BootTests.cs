/*
 * Boots the game through the host's Play driver and checks the first scenes. These cover the menu
 * with default sound settings, the objects kept across the first scene load, and a consent screen
 * that appears only until it is agreed. They also cover the Start route to the tutorial or home,
 * and a screen that stays shown until its hide animation's event. Each test makes a new Play. When
 * a test needs other saved state, it sets PlayerPrefs first and then calls Restart so that the new
 * boot reads them.
 */
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class BootTests
    {
        [Fact]
        public void StartReachesTheMenuWithSoundAndDefaults()
        {
            var play = new Play();

            Assert.Equal("menu", SceneManager.GetActiveScene().name);
            Assert.True(MainMenuScreen.inst.isShown);
            Assert.False(LoadingScreen.instance.baseObject.activeSelf);
            // A boot with no saved prefs stores these defaults: both volumes at 0.5 and sound
            // switched on.
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("SFX_VOLUME"));
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("MUSIC_VOLUME"));
            Assert.Equal(1, PlayerPrefs.GetInt("SOUNDS_STATE"));
            Assert.Contains(AudioSource.played, clip => clip.StartsWith("menu_theme"));
            Assert.Equal("PLAY", Engine.Find("StartBtn").transform.Find("Label").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void SceneLoadKeepsDontDestroyOnLoadObjectsAndDropsTheRest()
        {
            var play = new Play();

            Assert.NotNull(Engine.Find("SoundManager"));
            Assert.NotNull(Engine.Find("LoadingScreen"));
            // Intro and FirstSceneLoader are expected to go with the scene that held them, while
            // the two objects found above survive the load.
            Assert.Null(Engine.Find("Intro"));
            Assert.Null(Engine.Find("FirstSceneLoader"));
            Assert.True(SoundManager.isInitialized);
        }

        [Fact]
        public void ConsentIsAskedOnceThenStartGoesOn()
        {
            var play = new Play();

            play.Run("tap StartBtn", "wait 1");
            Assert.True(GDPRScreen.instance.isShown);
            // Start is held while consent is asked, so the scene is still the menu.
            Assert.Equal("menu", SceneManager.GetActiveScene().name);

            // Agreeing saves GDPR_AGREE and lets the held start go on; with TUTOR_COMPLETE unset,
            // it goes to the tutorial.
            play.Run("tap OkBtn", "wait 1");
            Assert.Equal(1, PlayerPrefs.GetInt("GDPR_AGREE"));
            Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);

            // Restart boots again with the saved prefs kept, so this Start passes straight through
            // without the consent screen.
            play.Restart();
            play.Run("tap StartBtn", "wait 1");
            Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void StartAfterTheTutorialGoesHome()
        {
            var play = new Play();
            PlayerPrefs.SetInt("GDPR_AGREE", 1);
            PlayerPrefs.SetInt("TUTOR_COMPLETE", 1);

            // The prefs are set before Restart so that the new boot reads consent as given and the
            // tutorial as done.
            play.Restart();
            play.Run("tap StartBtn", "wait 1");

            Assert.Equal("04 HOME", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void HidingAScreenEndsThroughItsAnimationEvent()
        {
            var play = new Play();
            play.Run("tap StartBtn", "wait 1");
            GDPRScreen.instance.Hide();

            // Hide only starts the hide; isShown stays true until the animation event fires during
            // the next simulated second, after which OkBtn is no longer found.
            Assert.True(GDPRScreen.instance.isShown);
            play.Run("wait 1");
            Assert.False(GDPRScreen.instance.isShown);
            Assert.Null(Engine.Find("OkBtn"));
        }
    }
}
