// The tutorial ("Tutorial"): one long room where Robo talks the player through walking, shooting two sleeping
// turrets and leaving by the exit that shows once they are dead; the exit converts session coins and goes home.
using Quasatec.Enemies;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        public const float TutorialHalfWidth = 6f, TutorialHalfDepth = 12f;

        public static void Tutorial()
        {
            Localization();
            // Built at the origin, then moved: Go keeps world positions, so the player's parts are made where it stands.
            var control = Player(Vector3.zero);
            control.transform.position = new Vector3(0, 0, -10);
            Managers(control.gameObject);
            CameraRig(control);
            PlayerInput();
            Room(Go("TutorialRoom").transform, TutorialHalfWidth, TutorialHalfDepth);

            var gameplay = Go("GameplayCanvas").AddComponent<GameplayCanvas>();
            gameplay.screenToOpenByDefault = 0;
            gameplay.screensInsts = new UiScreen[] { ScreenGamePlayPrefab() };

            // Robo stands by the start and says the steps in its bubble.
            var robo = Go("Robo");
            robo.transform.position = new Vector3(2.5f, 0, -9);
            var canvas = Go("SpeechCanvas", robo.transform);
            canvas.AddComponent<Canvas>();
            var speaker = robo.AddComponent<RoboTraderSpeaker>();
            speaker.bubleCloud = Go("Bubble", canvas.transform);
            speaker.bubleCloudTextField = Label(speaker.bubleCloud.transform, "Speech", "");
            speaker.bubleCloud.SetActive(false);

            var lore = Go("TutorialLore").AddComponent<TutorialLore>();
            lore.roboSpeechStep = new[] { "ID_TUTOR_HELLO", "ID_TUTOR_MOVE", "ID_TUTOR_SHOOT", "ID_TUTOR_BULLETS" };
            lore.enemies = new Enemy[] { SleepingTurret("TurretLeft", new Vector3(-3, 0, 5)), SleepingTurret("TurretRight", new Vector3(3, 0, 5)) };
            lore.exitRoom = TutorialExit(new Vector3(0, 0, 10));

            // Lines across the room: each says the next step once.
            foreach (float z in new[] { -5f, 0f })
                Box(null, "TutorialStep", new Vector3(0, 1, z), new Vector3(TutorialHalfWidth * 2, 2, 1), 0, true).gameObject.AddComponent<TutorialStepCollider>();
            // Past the last step line: the hint's timed bubble would close a step said after it.
            Hint("TeleportHint", new Vector3(0, 1, 3), "TUTOR_TELEPORT_HINT", "ID_TUTOR_TELEPORT");
            Hint("ExitHint", new Vector3(0, 1, 8), "TUTOR_EXIT_HINT", "ID_TUTOR_EXIT");
        }

        // A place that says its line once, remembered in prefs.
        static void Hint(string name, Vector3 position, string prefKey, string speech)
        {
            var hint = Box(null, name, position, new Vector3(TutorialHalfWidth * 2, 2, 1), 0, true).gameObject.AddComponent<InteractableObject_Tutorial>();
            hint.prefKey = prefKey;
            hint.roboSpeechCode = speech;
        }

        // The exit: its zone offers the activate button; the sucker's "in" clip ends with doneIn.
        static ExitRoomTutorial TutorialExit(Vector3 position)
        {
            var exit = Go("ExitRoomTutorial");
            exit.transform.position = position;
            var room = exit.AddComponent<ExitRoomTutorial>();
            Box(exit.transform, "Zone", position + Vector3.up, new Vector3(3, 2, 3), 0, true).gameObject.AddComponent<ActivatedItemTrigger>();
            var sucker = Go("Sucker", exit.transform);
            room.outSucker = sucker.AddComponent<Sucker>();
            room.outSucker.anim = sucker.AddComponent<Animator>();
            var controller = new RuntimeAnimatorController("Sucker");
            controller.AddState("idle");
            controller.AddState("in", 1f, trigger: "in").AddEvent(1f, "doneIn");
            room.outSucker.anim.runtimeAnimatorController = controller;
            sucker.SetActive(false);
            return room;
        }

        // The game's turret with its radar off: it never wakes, so it stands as a target until shot dead.
        static Turret SleepingTurret(string name, Vector3 position)
        {
            var turret = Assets.Turret(false);
            turret.name = name;
            turret.transform.position = position;
            turret.gameObject.GetComponentInChildren<PlayerRadar>(true).gameObject.SetActive(false);
            // Targets to learn on: they drop no kill rewards (a reward goes under the dungeon's current room, and here is none).
            Object.DestroyImmediate(turret.GetComponent<KillReward>());
            return turret;
        }
    }
}
