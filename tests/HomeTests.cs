/*
 * Drives the home scene through Play.Home and the shell's typed commands, then checks scene
 * objects, prefs and singleton state. It covers the update-news popup, the coins panel, stick
 * movement and the camera, zone activation on the shot button, and stand popups that stop time. It
 * also covers the level scheme popup and its tiles, the robot trader and the TV ad. Each test gets
 * a fresh prefs file and statics reset by Play, so no state carries between tests, but the tests
 * must run one at a time. Objects are found by scene name, with Unity's "(Clone)" suffix for
 * instantiated prefabs, and most tests first close the news popup shown on arrival.
 */
using System.Linq;
using Quasatec.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class HomeTests
    {
        /// <summary>
        /// The Null asserts below rely on this returning null for a name that is not in the scene.
        /// </summary>
        static GameObject Find(string name) => Engine.Find(name);

        [Fact]
        public void ArrivalShowsNewsOnceTheMoneyAndTheSettingsButton()
        {
            // The callback runs before boot, so the 150 coins are already in prefs when the money
            // panel first reads them.
            var play = Play.Home(() => PlayerPrefs.SetInt("MAIN_CURRENCY", 150));

            Assert.Equal("04 HOME", SceneManager.GetActiveScene().name);
            Assert.NotNull(Find("PopupUpdateNews(Clone)"));
            Assert.Equal("150", Find("MoneyPanel").transform.Find("Coins").GetComponent<Text>().text);
            Assert.NotNull(Find("SettingsBtn"));
            // Home has no pause button; that button belongs to the run's HUD.
            Assert.Null(Find("PauseBtn"));

            play.Run("tap NewsCloseBtn");
            // Closing the news saves its update number, 1 here, and the next start checks it
            // before showing the popup again.
            Assert.Equal(1, PlayerPrefs.GetInt("UPDATE_NUMBER"));
            // The restart boots the menu again over the same prefs file, so the StartBtn tap
            // reaches home with UPDATE_NUMBER already saved.
            play.Restart();
            play.Run("tap StartBtn", "wait 1");
            Assert.Null(Find("PopupUpdateNews(Clone)"));
            // Engine.exceptions must stay empty over the whole sequence, the restart included.
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void TheStickWalksThePlayerWhoFacesTheWayAndStopsAtTheWallWithTheCameraInItsLimits()
        {
            var play = Play.Home();
            var pelvis = Find("Pelvis").transform;

            // Half a second of full right stick must carry the player past x = 1 and turn the
            // pelvis to 180 degrees.
            play.Run("axis 1 0", "wait 0.5");
            Assert.True(Control.instance.transform.position.x > 1f);
            Assert.Equal(180f, pelvis.localEulerAngles.y, 1);

            // Five seconds of full left stick would carry the player far past the wall, so x ends
            // pinned between -10 and -9. The camera stays between -6.01 and -5 instead of
            // following it all the way.
            play.Run("axis -1 0", "wait 5");
            Assert.Equal(0f, pelvis.localEulerAngles.y, 1);
            Assert.InRange(Control.instance.transform.position.x, -10f, -9f);
            Assert.InRange(CameraFollow.instance.transform.position.x, -6.01f, -5f);
        }

        [Fact]
        public void AZoneTurnsTheShotButtonIntoActivateUntilThePlayerLeaves()
        {
            var play = Play.Home();
            play.Run("tap NewsCloseBtn");
            var pad = UIGamepad.instance;
            var shot = pad.shotBtn.GetComponent<Image>();

            play.Run("axis -1 1", "wait 1", "axis 0 0", "wait 0.5");
            Assert.True(InputControl.instance.isActivatingZone);
            // Assert.Same checks the exact sprite object, so the button must use the pad's own
            // activateSprite and later its shootSprite.
            Assert.Same(pad.activateSprite, shot.sprite);
            Assert.True(pad.activateGlowImg.gameObject.activeSelf);

            play.Run("axis 1 -1", "wait 1", "axis 0 0", "wait 0.5");
            Assert.False(InputControl.instance.isActivatingZone);
            Assert.Same(pad.shootSprite, shot.sprite);
            Assert.False(pad.activateGlowImg.gameObject.activeSelf);
        }

        [Fact]
        public void TheActivateButtonOpensTheShopOfTheStandThePlayerStandsAt()
        {
            var play = Play.Home();
            // This stick path, plus six seconds of idle, ends at a stand. ShotBtn must still exist
            // afterwards so it can be tapped as the activate button.
            play.Run("tap NewsCloseBtn", "axis -1 0.6", "wait 1.2", "axis 0 0", "wait 6");
            Assert.NotNull(Find("ShotBtn"));

            play.Run("tap ShotBtn", "wait 0.5");

            Assert.NotNull(Find("PopupShop(Clone)"));
            // The weapon item proves the popup was filled for this stand, not just opened.
            Assert.NotNull(Find("ItemWeapon(Clone)"));
        }

        [Fact]
        public void TheFirstPressOfAAfterThePadCameBackActivatesTheZone()
        {
            var play = Play.Home();
            // Stick down for 1.1 s reaches the exit zone, and the six-second idle wait precedes
            // the gamepad press.
            play.Run("tap NewsCloseBtn", "axis 0 -1", "wait 1.1", "axis 0 0", "wait 6");
            Assert.NotNull(Find("ShotBtn"));

            play.Run("press A", "wait 0.5");
            // One A press must be enough; the level scheme opening shows that the press activated
            // the zone.
            Assert.True(LevelSchemePopup.instance.isShown);
        }

        // The stick used again before the idle time runs out keeps the gamepad on.
        [Fact]
        public void TheGamepadStaysOnWhileTheStickIsUsedAgainWithinTheIdleTime()
        {
            var play = Play.Home();
            // The stick is released, then touched again with 0.2 up after one second of waiting.
            play.Run("tap NewsCloseBtn", "axis 0 -1", "axis 0 0", "wait 1", "axis 0 0.2");
            // Makes 300 steps of 0.02 s, six seconds in all. Each step checks the control type, so
            // a switch at any moment fails the test.
            for (int i = 0; i < 300; i++)
            {
                play.Run("wait 0.02");
                Assert.Equal(ControlType.Gamepad, InputControl.instance.controlType);
            }
        }

        [Fact]
        public void ATapOnAPausedItemOpensItsPopupWithTheGamePausedUntilItCloses()
        {
            var play = Play.Home();
            // ClothesStand is tapped directly, without walking there.
            play.Run("tap NewsCloseBtn", "tap ClothesStand", "wait 0.5");

            Assert.True(ChooseProductPopUp.instance.isShown);
            // While the popup is shown, time scale is 0; closing it must restore 1.
            Assert.Equal(0f, Time.timeScale);

            play.Run("tap ChooseCloseBtn", "wait 0.5");
            Assert.False(ChooseProductPopUp.instance.isShown);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void TheExitShowsTheLevelSchemeAndContinueStartsARun()
        {
            var play = Play.Home();
            // The exit trigger opens the scheme for a fresh save: level 1 with three floor tiles
            // in order.
            play.Run("tap NewsCloseBtn", "tap ExitPlayTrigger", "wait 1");

            Assert.True(LevelSchemePopup.instance.isShown);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("LEVEL 1", Find("LevelTitle").GetComponent<Text>().text);
            Assert.Equal(new[] { "FLOOR 1", "FLOOR 2", "FLOOR 3" }, Engine.AllComponents<FloorTile>(false).Select(t => t.title.text));

            // Continue loads the game scene and must give back normal time.
            play.Run("tap ContinueBtn", "wait 1");
            Assert.Equal("game", SceneManager.GetActiveScene().name);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void TheHomeTileAndEscapeCloseTheLevelScheme()
        {
            var play = Play.Home();
            // The home tile closes the scheme and restores time scale 1.
            play.Run("tap NewsCloseBtn", "tap ExitPlayTrigger", "wait 1", "tap HomeTile(Clone)", "wait 1");
            Assert.False(LevelSchemePopup.instance.isShown);
            Assert.Equal(1f, Time.timeScale);

            // Opening the scheme a second time rebuilds the tiles.
            play.Run("tap ExitPlayTrigger", "wait 1");
            // Shown again, it holds each tile once.
            Assert.Equal(new[] { "FLOOR 1", "FLOOR 2", "FLOOR 3" }, Engine.AllComponents<FloorTile>(false).Select(t => t.title.text));
            // Escape must close the scheme but keep the home scene loaded.
            play.Run("key Escape", "wait 1");
            Assert.False(LevelSchemePopup.instance.isShown);
            Assert.Equal("04 HOME", SceneManager.GetActiveScene().name);
        }

        [Theory]
        [InlineData(2, "FLOOR 1", "FloorTile(Clone)", 2)]
        [InlineData(-1, "FLOOR 3", "BossTile(Clone)", 4)]
        public void TheSchemeMarksTheLastClearedFloorAndSlidesToTheCurrentOne(int floor, string checkPoint, string current, int currentIndex)
        {
            // With levelFloor 2, floor 1 carries the checkpoint flag and child 2, a floor tile, is
            // current. With -1, floor 3 is flagged and the boss tile at child 4 is current.
            var play = Play.Home(() => PlayerPrefs.SetInt("levelFloor", floor));
            play.Run("tap NewsCloseBtn", "tap ExitPlayTrigger", "wait 2");

            var tiles = Engine.AllComponents<FloorTile>(false);
            // Single requires exactly one tile with its flag active.
            Assert.Equal(checkPoint, tiles.Single(t => t.checkPointFlag.activeSelf).title.text);
            var content = LevelSchemePopup.instance.container.transform;
            var target = content.GetChild(currentIndex);
            Assert.Equal(current, target.name);
            // The container's x is the negative of the current tile's local x, which cancels the
            // tile's offset; precision is one decimal.
            Assert.Equal(-target.localPosition.x, content.localPosition.x, 1);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void TheRoboTraderWalksSpeaksAndFacesThePlayerInItsZone()
        {
            var play = Play.Home();
            var trader = Find("RoboTrader").transform;
            var start = trader.position;

            // Six seconds give the trader time to say one of its three lines; six more and it has
            // left its starting position.
            play.Run("wait 6");
            Assert.Contains(Find("Speech").GetComponent<Text>().text, new[] { "Best prices in the dungeon!", "Come and look at my stuff.", "Coins first, questions later." });
            play.Run("wait 6");
            Assert.NotEqual(start, trader.position);

            play.Run("tap NewsCloseBtn");
            // Steers the player toward the trader in 0.05 s steps, at most 100 of them (five
            // seconds), until isTraderZone turns true. The stick gets the x and z of the
            // normalized gap.
            for (int i = 0; i < 100 && !RoboTrader.isTraderZone; i++)
            {
                var to = (trader.position - Control.instance.transform.position).normalized;
                play.Run("axis " + to.x + " " + to.z, "wait 0.05");
            }
            play.Run("axis 0 0", "wait 1");
            Assert.True(RoboTrader.isTraderZone);
            var visual = Find("Visual").transform;
            // The visual faces 180 degrees when the player stands left of the trader, 0 otherwise.
            bool playerLeft = Control.instance.transform.position.x < trader.position.x;
            Assert.Equal(playerLeft ? 180f : 0f, visual.localEulerAngles.y, 1);
        }

        [Fact]
        public void TheRoboTradersLineStillClosesAfterItWasDisabledWhileSpeaking()
        {
            var play = Play.Home();
            var speaker = RoboTraderSpeaker.instance;
            // After six seconds a line is under way.
            play.Run("wait 6");
            Assert.True(speaker.isSpeaking);

            // Turns the speaker off and on in the middle of the line; 11 more seconds must still
            // end the line and hide bubleCloud.
            speaker.gameObject.SetActive(false);
            speaker.gameObject.SetActive(true);
            play.Run("wait 11");
            Assert.False(speaker.isSpeaking);
            Assert.False(speaker.bubleCloud.activeSelf);
        }

        [Fact]
        public void TheTvOffersAnAdWhoseVideoNeverComesSoNoCoins()
        {
            var play = Play.Home();
            // The ad screen is active from arrival, before any tap.
            Assert.True(Find("TV").transform.Find("AdScreen").gameObject.activeSelf);

            play.Run("tap NewsCloseBtn", "tap TV", "wait 1");

            // No video arrives, so the TV tap pays nothing and the ad screen stays.
            Assert.Equal(0, ZenroTia.Bank.mainCurrency);
            Assert.NotNull(Find("AdScreen"));
        }
    }
}
