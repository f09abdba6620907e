// Test helper: starts the game through the host with its own prefs file and plays typed commands.
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class Play
    {
        public readonly string prefs;
        public readonly Shell shell = new Shell(_ => { });

        public Play(string prefsFile = null)
        {
            prefs = prefsFile ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
            Restart();
        }

        // A new run of the game over the same prefs file.
        public void Restart()
        {
            Environment.SetEnvironmentVariable("GAME_PREFS_FILE", prefs);
            Boot.Start();
        }

        // A player past the consent and the tutorial, who took today's daily reward, started and arrived in home.
        public static Play Home(Action prefs = null)
        {
            var play = new Play();
            PlayerPrefs.SetInt("GDPR_AGREE", 1);
            PlayerPrefs.SetInt("TUTOR_COMPLETE", 1);
            PlayerPrefs.SetString("DAILY_DATE", System.DateTime.Today.ToString());
            prefs?.Invoke();
            play.Restart();
            play.Run("tap StartBtn", "wait 1");
            return play;
        }

        public void Run(params string[] commands)
        {
            foreach (var c in commands) shell.Run(c);
        }
    }
}
