// The dungeon ("game"): the player and managers, the level generator with its prefabs, the themes' materials,
// the minimap, the boss life bar, and the gameplay canvas with the HUD, the win popup and the floor readouts.
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        public static void Game()
        {
            Localization();
            var control = Player(Vector3.zero);
            Managers(control.gameObject);
            CameraRig(control);
            PlayerInput();

            var visual = Go("VisualSetting").AddComponent<VisualSetting>();
            foreach (var f in typeof(VisualSetting).GetFields(BindingFlags.Instance | BindingFlags.Public))
                f.SetValue(visual, new[] { new Material(Shader.Find("Standard")) { name = f.Name.Replace("Materials", "") } });

            var generator = Go("LevelGenerator").AddComponent<LevelGenerator>();
            generator.swapWallForTileMask = LayerMask.GetMask("MainWall");
            generator.doorClearMask = LayerMask.GetMask("RicochetElement");
            Assets.LevelPrefabs(generator);

            Minimap();
            BossLifesBar();

            var gameplay = Go("GameplayCanvas").AddComponent<GameplayCanvas>();
            gameplay.screenToOpenByDefault = 0;
            gameplay.screensInsts = new UiScreen[] { ScreenGamePlayPrefab(), PopupWinPrefab(), PausePopUpPrefab(), SettingsScreenPrefab(), DefeatPopUpPrefab(), LastChanceScreenPrefab(), PopupDefeatPrefab() };
            FloorInfo(gameplay.transform);
        }

        // The minimap: a camera looking at the marks placed off the level, a mark per room and a line per tunnel.
        static void Minimap()
        {
            var map = Go("Minimap");
            map.transform.position = new Vector3(0, -100, 0);
            var minimap = map.AddComponent<Minimap>();
            minimap.minimapRendCam = Go("MinimapCamera", map.transform).AddComponent<Camera>();
            minimap.minimapRendCam.orthographic = true;
            minimap.minimapRendCam.orthographicSize = 10f;
            minimap.miniroomInst = Prefab(() =>
            {
                var room = Go("MinimapRoom").AddComponent<MinimapRoom>();
                room.view = Go("View", room.transform).transform;
                room.roomClearMark = Go("ClearMark", room.transform);
                room.playerHereMark = Go("PlayerMark", room.transform);
                room.exitRoomMark = Go("ExitMark", room.transform);
                return room;
            });
            minimap.minitunnelInst = Prefab(() =>
            {
                var line = Go("MinimapTunnel").AddComponent<MinimapRoomConnection>();
                line.lr = line.gameObject.AddComponent<LineRenderer>();
                return line;
            });
        }
    }
}
