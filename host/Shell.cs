// The typed commands: tap, axis, press, key, slide, wait, look, quit. Each runs the frames it needs and prints what happened.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Keeps no state besides the print callback: each Run call reads one line, drives the engine
    /// through Engine calls, and reports through print.
    /// </summary>
    public class Shell
    {
        readonly Action<string> print;

        public Shell(Action<string> print)
        {
            this.print = print;
        }

        // Returns false when the session ends.
        public bool Run(string line)
        {
            // A null separator splits on any whitespace, and RemoveEmptyEntries drops runs of
            // spaces, so "  tap   Play " gives ["tap", "Play"].
            var words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped and keep the session going.
            if (words.Length == 0 || words[0].StartsWith("#")) return true;
            // The words are joined back with single spaces, so a name typed with several spaces
            // between its parts matches only a single-spaced name.
            string arg = string.Join(" ", words.Skip(1));
            switch (words[0].ToLowerInvariant())
            {
                case "tap":
                    // "tap NAME N": the N-th of the buttons that share NAME.
                    int nth;
                    // An index is read only when there are three or more words and the last one
                    // parses: "tap Level 2 3" taps the third "Level 2". "tap Level 2" taps the
                    // second "Level".
                    if (words.Length > 2 && int.TryParse(words[words.Length - 1], out nth)) Tap(string.Join(" ", words.Skip(1).Take(words.Length - 2)), nth);
                    else Tap(arg);
                    break;
                case "axis":
                    // Both numbers are required; a missing or unparsable value throws out of Run.
                    Input.SetAxis("Horizontal", float.Parse(words[1]));
                    Input.SetAxis("Vertical", float.Parse(words[2]));
                    // Both axes are set before the single frame that follows.
                    Engine.Frame();
                    break;
                case "press": Input.PressButton(arg); Engine.Frame(); break;
                // Key names are matched without case, so "key space" gives KeyCode.Space; an
                // unknown name throws.
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); Engine.Frame(); break;
                case "slide": Slide(words[1], float.Parse(words[2])); break;
                // With no number given, one second runs.
                case "wait": Engine.Run(words.Length > 1 ? float.Parse(words[1]) : 1f); break;
                case "look": Look(); break;
                case "quit": return false;
                default: print("[host] unknown command: " + words[0]); break;
            }
            // A recognised command can still end the session when the game has asked to quit.
            if (Application.quitRequested) return false;
            return true;
        }

        void Tap(string name, int nth = 1)
        {
            // nth counts from 1. ElementAtOrDefault gives null when fewer than nth buttons share
            // the name, so such a tap goes to the branches below.
            var button = Engine.AllComponents<Button>(false).Where(b => b.name == name).ElementAtOrDefault(nth - 1);
            if (button != null)
            {
                // One frame still runs after a refused tap.
                if (!button.Tap()) print("[host] " + name + " is not interactable");
            }
            else if (nth > 1) { print("[host] no button " + name + " " + nth); return; }
            else
            {
                // Only a plain "tap NAME" with no button of that name falls back to any object
                // found by that name.
                var target = Engine.Find(name);
                if (target == null) { print("[host] nothing to tap named " + name); return; }
                // A touch on the screen where the object stands (what a raycast from the camera sees), and its OnMouseDown.
                var cam = Camera.main;
                // The point is half a unit above the object's position. Without a main camera,
                // view is zero, so no touch is added.
                var view = cam != null ? cam.WorldToViewportPoint(target.transform.position + Vector3.up * 0.5f) : Vector3.zero;
                // z > 0 only for points in front of the camera. Viewport (0.5, 0.25) on a
                // 1920x1080 screen gives a touch at (960, 270).
                if (view.z > 0) Input.AddTouch(new Vector2(view.x * Screen.width, view.y * Screen.height));
                // OnMouseDown is sent whether or not a touch was added.
                Engine.SendMessage(target, "OnMouseDown");
            }
            Engine.Frame();
        }

        // Sets a slider's value as a drag does: its onValueChanged fires when the value changes.
        void Slide(string name, float value)
        {
            var slider = Engine.AllComponents<Slider>(false).FirstOrDefault(s => s.name == name);
            // A missing slider and a non-interactable one give the same message.
            if (slider == null || !slider.IsInteractable()) { print("[host] no slider to drag named " + name); return; }
            // An exception from setting the value is logged, and the frame below still runs.
            try { slider.value = value; } catch (Exception e) { Debug.LogException(e); }
            Engine.Frame();
        }

        static string Pos(Vector3 p) => "(" + p.x.ToString("0.0") + ", " + p.y.ToString("0.0") + ", " + p.z.ToString("0.0") + ")";

        /// <summary>
        /// "Room(Clone)" with Index 4 prints as "#4 Room".
        /// </summary>
        static string RoomName(Room r) => "#" + r.Index + " " + r.name.Replace("(Clone)", "");

        // The floor's rooms (cleared or not), the room the player is in and its doors with the rooms they lead to.
        void LookFloor(Room current)
        {
            // LevelFloor.inst is used without a check; Look calls this only when it exists.
            print("floor: " + (LevelFloor.inst.IsClear ? "clear" : "not clear") + ", current room " + (current != null ? RoomName(current) : "-"));
            foreach (var r in Engine.AllComponents<Room>(true).OrderBy(r => r.Index))
                print("  room " + RoomName(r) + (r.IsClear ? " clear" : "") + " at " + Pos(r.transform.position) + ", doors " + r.getDoors().Count);
            // With no current room, no doors or enemies are listed.
            foreach (var d in current != null ? current.getDoors() : new System.Collections.Generic.List<Door>())
                print("  door at " + Pos(d.transform.position) + " to " + RoomName(d.getOtherDoor(d).OwnerRoom));
            foreach (var e in current != null ? current.GetComponentsInChildren<Enemy>() : new Enemy[0])
                LookEnemy(e);
            // Boosters are listed as "Booster" whatever their object name.
            var drops = Engine.AllComponents<Quasatec.CollectableObject>(false).Select(c => c.name).Concat(Engine.AllComponents<KillRewardPickUp>(false).Select(r => r.name))
                .Concat(Engine.AllComponents<TalteLix.Booster>(false).Select(b => "Booster"));
            if (drops.Any()) print("  on the floor: " + string.Join(", ", drops.Select(n => n.Replace("(Clone)", ""))));
        }

        public void Look()
        {
            var scene = SceneManager.GetActiveScene();
            print("scene: " + scene.name + " (build index " + scene.buildIndex + ")");
            // Screens are filtered to those shown; popups below are listed without such a filter.
            var screens = Engine.AllComponents<UiScreen>(false).Where(s => s.isShown).Select(s => s.name);
            print("screens: " + string.Join(", ", screens));
            var popups = Engine.AllComponents<Quasatec.UI.UIScreenAdapter>(false).Select(s => s.name);
            print("popups: " + string.Join(", ", popups));
            // Empty texts are skipped. Line breaks print as " / ", and the parent's name is
            // prefixed when there is one.
            foreach (var text in Engine.AllComponents<Text>(false).Where(t => !string.IsNullOrEmpty(t.text)))
                print("  text " + (text.transform.parent != null ? text.transform.parent.name + "/" : "") + text.name + ": " + text.text.Replace("\n", " / "));
            // Only interactable buttons are listed, so a name missing here makes tap report it as
            // not interactable.
            var buttons = Engine.AllComponents<Button>(false).Where(b => b.IsInteractable()).Select(b => b.name);
            print("buttons: " + string.Join(", ", buttons));
            var sliders = Engine.AllComponents<Slider>(false).Select(s => s.name + " " + s.value.ToString("0.##"));
            if (sliders.Any()) print("sliders: " + string.Join(", ", sliders));
            if (Control.instance != null)
                print("player: lives " + Control.lifes + ", armor " + Control.armor + ", at " + Pos(Control.instance.transform.position));
            // Floor and boss lines need both a floor and a game manager.
            if (LevelFloor.inst != null && GameManager.instance != null)
            {
                LookFloor(GameManager.instance.currentRoom);
                LookBoss();
            }
            if (ZenroTia.Bank.isInitialized)
                print("coins: " + ZenroTia.Bank.mainCurrency + " (session " + ZenroTia.Bank.mainCurrencySession + "), secondary " + ZenroTia.Bank.secondaryCurrency);
            if (Quasatec.BulletManager.instance != null)
                print("ammo: " + Quasatec.BulletManager.instance.GetAvailableCount());
        }

        void LookEnemy(Enemy e) => print("  enemy " + e.name.Replace("(Clone)", "") + " at " + Pos(e.transform.position) + (e.isAlive ? ", lives " + e.GetCurrentLifes() : ", dead"));

        // The boss (EnemyNew) and the enemies it casts or summons, which stand outside the room's objects.
        void LookBoss()
        {
            foreach (var boss in Engine.AllComponents<Quasatec.Enemies.EnemyNew>(false))
                print("  boss " + boss.name.Replace("(Clone)", "") + " at " + Pos(boss.transform.position) + (boss.isAlive ? ", life " + ((boss as MegaBro)?.lifesNormalized ?? 1f).ToString("0.00") : ", dead"));
            // Enemies carrying a RoomObj are left out here because LookFloor lists them under the
            // current room.
            foreach (var e in Engine.AllComponents<Enemy>(false).Where(e => e.GetComponent<RoomObj>() == null))
                LookEnemy(e);
        }
    }
}
