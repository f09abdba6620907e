// The assets the scenes use, made in code in their plainest form: blank clips, animator controllers, the localization table.
using System.IO;
using UnityEngine;

namespace Host
{
    public static partial class Assets
    {
        public static RuntimeAnimatorController screen, intro;
        public static TextAsset localization;
        public static string localizationPath;

        public static void Make()
        {
            // UiScreen: "in" shows, "out" ends with doneOut, "close" closes at once.
            screen = new RuntimeAnimatorController("UiScreen");
            screen.AddState("idle");
            screen.AddState("in", 0.25f, trigger: "in");
            screen.AddState("out", 0.25f, trigger: "out").AddEvent(0.25f, "doneOut");
            screen.AddState("close", 0f, trigger: "close").AddEvent(0f, "doneOut");

            intro = new RuntimeAnimatorController("Intro");
            intro.AddState("intro", 2f).AddEvent(0.5f, "OnShoted").AddEvent(0.6f, "OnFirstSmokeStart").AddEvent(0.9f, "OnSecondSmokeStart");

            MakeGame();

            localizationPath = Path.Combine(System.AppContext.BaseDirectory, "Data", "Localization.csv");
            localization = new TextAsset(File.ReadAllText(localizationPath)) { name = "Localization" };
        }

        public static AudioClip Clip(string name, float length = 1f) => new AudioClip(name, length);
    }
}
