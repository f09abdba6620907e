// Test helper: starts the game through the host with its own prefs file and plays typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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
        static Dictionary<FieldInfo, object> initialStatics;

        public Play(string prefsFile = null, Action before = null)
        {
            prefs = prefsFile ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
            Restart(before);
        }

        // A new run of the game over the same prefs file, as a new process: the game's static state starts over.
        public void Restart(Action before = null)
        {
            Environment.SetEnvironmentVariable("GAME_PREFS_FILE", prefs);
            FreshStatics();
            Engine.Reset();
            before?.Invoke();
            Boot.Start();
        }

        static void FreshStatics()
        {
            bool first = initialStatics == null;
            if (first) initialStatics = new Dictionary<FieldInfo, object>();
            foreach (var t in typeof(GameManager).Assembly.GetTypes())
            {
                if (t.ContainsGenericParameters) continue;
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral || f.IsInitOnly) continue;
                    if (first) initialStatics[f] = f.GetValue(null);
                    else f.SetValue(null, initialStatics[f]);
                }
            }
        }

        // A player past the consent and the tutorial, who took today's daily reward, started and arrived in home.
        public static Play Home(Action prefs = null)
        {
            var play = new Play(before: () =>
            {
                PlayerPrefs.SetInt("GDPR_AGREE", 1);
                PlayerPrefs.SetInt("TUTOR_COMPLETE", 1);
                PlayerPrefs.SetString("DAILY_DATE", System.DateTime.Today.ToString());
                prefs?.Invoke();
            });
            play.Run("tap StartBtn", "wait 1");
            return play;
        }

        public void Run(params string[] commands)
        {
            foreach (var c in commands) shell.Run(c);
        }
    }
}
