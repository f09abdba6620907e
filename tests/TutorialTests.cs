/*
 * Drives the tutorial scene end to end with a scripted Play of taps, stick axes and waits, reading
 * Robo's line from the Speech text after each step. Both tests begin with FirstStart. The first
 * follows the spoken steps and a restart; the second clears both turrets, leaves through the exit
 * and checks the home scene, saved coins, completion flag, analytics event and an empty exception
 * log.
 */
using System.Linq;
using Quasatec.Enemies;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZenroTia;

namespace Game.Tests
{
    public class TutorialTests
    {
        /// <summary>
        /// The ?. yields null when Engine.Find finds no Speech object, so asserts compare against
        /// null instead of throwing.
        /// </summary>
        static string Speech() => Engine.Find("Speech")?.GetComponent<Text>().text;

        // The first start after the consent: Robo greets and tells the next step (today's daily reward is taken, so home adds no coins).
        static Play FirstStart()
        {
            var play = new Play(before: () => PlayerPrefs.SetString("DAILY_DATE", System.DateTime.Today.ToString()));
            play.Run("tap StartBtn", "tap OkBtn", "wait 0.5");
            return play;
        }

        [Fact]
        public void RoboSaysTheStepsAsThePlayerWalksAndAHintOnlyOnce()
        {
            var play = FirstStart();
            Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
            Assert.Equal("Hi, I'm Robo! Let me show you around.", Speech());
            // After two seconds the greeting gives way to the walking step.
            play.Run("wait 2");
            Assert.Equal("Move the stick to walk. Come this way!", Speech());

            play.Run("axis 0 1", "wait 1", "axis 0 0");
            Assert.Equal("Turrets ahead! Tap the shot button to shoot them.", Speech());
            // The last step stays said: no hint's timer closes it.
            play.Run("axis 0 1", "wait 1", "axis 0 0", "wait 5");
            Assert.Equal("Bullets stay where they fall. Walk near and they fly back to you.", Speech());
            play.Run("axis 0 1", "wait 0.6", "axis 0 0");
            Assert.Equal("Tap teleport to dash out of danger.", Speech());
            Assert.Equal(1, PlayerPrefs.GetInt("TUTOR_TELEPORT_HINT"));

            play.Restart();
            // The 2.6 seconds of walking equal the first run's 1 + 1 + 0.6, reaching the teleport
            // spot; speech still on the bullets step shows the stored TUTOR_TELEPORT_HINT stops
            // the hint repeating.
            play.Run("tap StartBtn", "wait 3", "axis 0 1", "wait 2.6", "axis 0 0");
            Assert.Equal("Bullets stay where they fall. Walk near and they fly back to you.", Speech());
        }

        [Fact]
        public void ShootingBothTurretsOpensTheExitThatSavesTheCoinsCompletesTheTutorialAndGoesHome()
        {
            var play = FirstStart();
            play.Run("wait 2.5", "axis 0 1", "wait 2.2", "axis 0 0", "wait 0.2");
            // While any turret stands, the exit does not exist yet.
            Assert.Null(Engine.Find("ExitRoomTutorial"));

            // Two shots, a second apart, at the first turret.
            play.Run("axis -1 1", "press A", "axis 0 0", "wait 1", "axis -1 1", "press A", "axis 0 0", "wait 1");
            // The bullets lie where they fell: walk to them, then shoot the other turret.
            CombatTests.CollectBullets(play);
            var right = Engine.Find("TurretRight");
            CombatTests.ShootAt(play, right);
            play.Run("wait 1");
            CombatTests.ShootAt(play, right);
            play.Run("wait 1");
            Assert.All(Engine.AllComponents<Turret>(false), t => Assert.False(t.isAlive));
            Assert.NotNull(Engine.Find("ExitRoomTutorial"));

            // Since the daily reward was already taken, exactly these 30 session coins should
            // reach mainCurrency when the exit saves them.
            Bank.instance.AddMainCurrencySession(30);
            play.Run("axis -0.2 1", "wait 1", "axis 0 0", "wait 1", "press A", "wait 2");

            Assert.Equal("04 HOME", SceneManager.GetActiveScene().name);
            Assert.Equal(1, PlayerPrefs.GetInt("TUTOR_COMPLETE"));
            Assert.Equal(30, Bank.mainCurrency);
            Assert.Contains(UnityEngine.Analytics.Analytics.events, e => e.name == "Training complete");
            Assert.Empty(Engine.exceptions);
        }
    }
}
