// The level generator's assets made in code in their plainest working form: room templates (tilemaps of spawner tiles,
// as the room prefabs hold them), the room objects the tiles spawn, the door, the tunnel, the level floor and their animators.
using System.Collections.Generic;
using Quasatec;
using Quasatec.Enemies;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace Host
{
    public static partial class Assets
    {
        // Room templates, top row first, in the letters of RoomTemplateObj: O corner, X wall, R rock, E enemy; B the boss.
        static readonly string[] StartRoom =
        {
            "OXXXXXXXXO", "XR.......X", "X........X", "X........X", "X........X",
            "X........X", "X........X", "X........X", "X.......RX", "OXXXXXXXXO",
        };
        /// <summary>
        /// Sizes, width by height: start and small rooms 10 by 10, medium 14 by 12, big 18 by 14,
        /// boss 18 by 18. Enemies: start 0, small 2, medium 2, big 4. Every row of a template must
        /// be as long as the first, because RoomPrefab reads the width from rows[0].
        /// </summary>
        static readonly string[] SmallRoom =
        {
            "OXXXXXXXXO", "X........X", "X..R.....X", "X.....E..X", "X........X",
            "X........X", "X..E.....X", "X.....R..X", "X........X", "OXXXXXXXXO",
        };
        static readonly string[] MediumRoom =
        {
            "OXXXXXXXXXXXXO", "X............X", "X..R......R..X", "X............X", "X....E.......X", "X............X",
            "X.......E....X", "X............X", "X..R......R..X", "X............X", "X............X", "OXXXXXXXXXXXXO",
        };
        static readonly string[] BigRoom =
        {
            "OXXXXXXXXXXXXXXXXO", "X................X", "X...R........R...X", "X................X", "X.....E....E.....X",
            "X................X", "X................X", "X................X", "X.....E....E.....X", "X................X",
            "X...R........R...X", "X................X", "X................X", "OXXXXXXXXXXXXXXXXO",
        };
        static readonly string[] BossRoom =
        {
            "OXXXXXXXXXXXXXXXXO", "X................X", "X..R..........R..X", "X................X", "X................X",
            "X................X", "X................X", "X................X", "X................X", "X................X",
            "X................X", "X........B.......X", "X................X", "X................X", "X..R..........R..X",
            "X................X", "X................X", "OXXXXXXXXXXXXXXXXO",
        };

        /// <summary>
        /// Set in LevelPrefabs before any room, sucker or door is built, and read by RoomPrefab,
        /// Sucker and DoorPrefab.
        /// </summary>
        static RuntimeAnimatorController roomAnimator, doorAnimator, suckerAnimator;

        // Fills the generator's prefab fields as the game scene holds them.
        public static void LevelPrefabs(LevelGenerator generator)
        {
            roomAnimator = new RuntimeAnimatorController("Room");
            roomAnimator.AddState("idle");
            roomAnimator.AddState("light_up", 0.3f, trigger: "light_up");
            // This event sits at 0.3, the state's full length, so it marks the end of light_down.
            roomAnimator.AddState("light_down", 0.3f, trigger: "light_down").AddEvent(0.3f, "onDoneLightingDown");
            doorAnimator = new RuntimeAnimatorController("Door");
            doorAnimator.AddState("opened");
            // The close event is at 0, at the start of the state. The open event is at 0.3, the
            // end of open.
            doorAnimator.AddState("close", 0.3f, trigger: "close").AddEvent(0f, "startedClosing");
            doorAnimator.AddState("open", 0.3f, trigger: "open").AddEvent(0.3f, "finishedOpening");
            suckerAnimator = new RuntimeAnimatorController("Sucker");
            suckerAnimator.AddState("idle");
            suckerAnimator.AddState("in", 1f, trigger: "in").AddEvent(1f, "doneIn");
            suckerAnimator.AddState("out", 1f, trigger: "out").AddEvent(1f, "doneOut");

            // Tiles are looked up by template letter. A '.' has no entry, so its cell stays empty;
            // any other unknown letter is skipped the same way.
            var tiles = new Dictionary<char, SpawnerTile>
            {
                ['O'] = Tile<SpawnerTile>("CornerTile", WallPrefab("CornerWall", RoomObjType.cornerwall)),
                ['R'] = Tile<PropTile>("RockTile", Obstacle<RoomObj>("Rock", RoomObjType.rock, Scenes.RicochetLayer, new Vector3(0.8f, 1, 0.8f))),
                ['E'] = EnemyTile(),
                ['B'] = BossTile(),
            };
            // One wall prefab serves all four wall tiles, which differ only in face. Each key is
            // '0' plus the face's value, the same expression RoomPrefab uses for X cells, so the
            // two must stay in step.
            var wall = WallPrefab("Wall", RoomObjType.wall);
            foreach (var face in new[] { WallFace.back, WallFace.forward, WallFace.left, WallFace.right })
                tiles[(char)('0' + (int)face)] = Tile<SpawnerTile>("WallTile_" + face, wall, face);

            generator.levelFloorInst = Scenes.Prefab(() => Scenes.Go("LevelFloor").AddComponent<LevelFloor>());
            generator.tunnelInst = TunnelPrefab();
            // The door goes into the generator's room object list rather than into any tile.
            generator.roomObjInstances.Add(DoorPrefab());

            // The main and exit rooms both use StartRoom. Only the component added to each tells
            // them apart.
            generator.mainRoomInst = RoomPrefab("MainRoom", StartRoom, tiles);
            generator.mainRoomInst.gameObject.AddComponent<MainRoom>().inSucker = Sucker(generator.mainRoomInst.transform, "InSucker");

            generator.exitRoomInst = RoomPrefab("ExitRoom", StartRoom, tiles);
            var exit = generator.exitRoomInst.gameObject.AddComponent<ExitRoom>();
            exit.outSucker = Sucker(exit.transform, "OutSucker");
            exit.floorTileThing = Scenes.Prefab(() => Scenes.Go("ExitTile", exit.transform).AddComponent<SpriteRenderer>());
            // Green means the floor is cleaned, red that it is not.
            exit.froorCleaned = Color.green;
            exit.floorNotCleaned = Color.red;
            // The exit zone is a 3 by 2 by 3 trigger, offset -0.5 on x and z like the room
            // collider and the floor.
            Scenes.Prefab(() => Scenes.Box(exit.transform, "ExitZone", new Vector3(-0.5f, 1, -0.5f), new Vector3(3, 2, 3), 0, true).gameObject.AddComponent<ActivatedItemTrigger>());

            // Each size list gets exactly one template room.
            generator.smallRoomsInsts.Add(RoomPrefab("SmallRoom", SmallRoom, tiles));
            generator.mediumRoomsInsts.Add(RoomPrefab("MediumRoom", MediumRoom, tiles));
            generator.bigRoomsInsts.Add(RoomPrefab("BigRoom", BigRoom, tiles));
            generator.bossRooms.Add(RoomPrefab("BossRoom", BossRoom, tiles));
        }

        /// <summary>
        /// Every tile spawns exactly one object. Corner, rock, enemy and boss tiles keep the face
        /// none.
        /// </summary>
        static SpawnerTile Tile<T>(string name, RoomObj obj, WallFace face = WallFace.none) where T : SpawnerTile
        {
            var tile = Asset<T>(name);
            tile.labObjsToSpawn = new[] { obj };
            tile.faceDir = face;
            return tile;
        }

        // A room: its template in a tilemap under the grid, the collider the generator pushes rooms apart with, floor,
        // ceiling and the animator that lights it up and down. Cell (0, 0) is the room's bottom left corner.
        static Room RoomPrefab(string name, string[] rows, Dictionary<char, SpawnerTile> tiles)
        {
            return Scenes.Prefab(() =>
            {
                var g = Scenes.Go(name);
                var room = g.AddComponent<Room>();
                room.collider = g.AddComponent<BoxCollider>();
                room.collider.center = new Vector3(-0.5f, 0, -0.5f);
                // The collider starts disabled and is centred at the same -0.5 offset as the
                // floor.
                room.collider.enabled = false;
                room.gridMap = Scenes.Go("Grid", g.transform);
                room.tilemap = Scenes.Go("Tilemap", room.gridMap.transform).AddComponent<Tilemap>();
                // The width comes from the first row and the height from the row count.
                int w = rows[0].Length, h = rows.Length;
                for (int y = 0; y < h; y++)
                    for (int x = 0; x < w; x++)
                    {
                        // A wall faces into the room: the bottom row forward, the top row back, the left column right.
                        char c = rows[h - 1 - y][x];
                        // Templates list the top row first while y grows upward, so y = 0 reads
                        // rows[h - 1]. Walls on the right column, and any X placed inside the
                        // room, face left. Corners are O, not X, so they never reach this branch.
                        if (c == 'X') c = (char)('0' + (int)(y == 0 ? WallFace.forward : y == h - 1 ? WallFace.back : x == 0 ? WallFace.right : WallFace.left));
                        if (tiles.TryGetValue(c, out var tile)) room.tilemap.SetTile(new Vector3Int(x, y, 0), tile);
                    }
                var floor = Scenes.Go("Floor", g.transform);
                floor.transform.localPosition = new Vector3(-0.5f, 0, -0.5f);
                // The floor gets a collider, mesh filter and renderer; none is given a mesh here.
                room.floor = floor.AddComponent<Floor>();
                room.floor.col = floor.AddComponent<BoxCollider>();
                room.floor.mf = floor.AddComponent<MeshFilter>();
                room.floor.mr = floor.AddComponent<MeshRenderer>();
                room.ceiling = Scenes.Go("Ceiling", g.transform).AddComponent<FadedCeiling>();
                room.anim = g.AddComponent<Animator>();
                room.anim.runtimeAnimatorController = roomAnimator;
                return room;
            });
        }

        /// <summary>
        /// The box is lifted by half its height so it rests on y = 0. A rock's 0.8 by 1 by 0.8 box
        /// spans 0 to 1; a wall's 1 by 2 by 1 box spans 0 to 2.
        /// </summary>
        static T Obstacle<T>(string name, RoomObjType type, int layer, Vector3 size) where T : RoomObj
        {
            return Scenes.Prefab(() =>
            {
                var g = Scenes.Go(name);
                g.layer = layer;
                var box = g.AddComponent<BoxCollider>();
                box.center = new Vector3(0, size.y / 2, 0);
                box.size = size;
                var obj = g.AddComponent<T>();
                obj.type = type;
                obj.cols = new Collider[] { box };
                return obj;
            });
        }

        static Wall WallPrefab(string name, RoomObjType type)
        {
            var wall = Obstacle<Wall>(name, type, Scenes.MainWallLayer, new Vector3(1, 2, 1));
            // A second builder adds a Block child with a Mesh renderer to the wall, and lists it
            // in possibleBlocks.
            Scenes.Prefab(() =>
            {
                var block = Scenes.Go("Block", wall.transform);
                Scenes.Go("Mesh", block.transform).AddComponent<MeshRenderer>();
                wall.possibleBlocks.Add(block);
            });
            return wall;
        }

        /// <summary>
        /// The sucker is made under the given room transform and uses the shared sucker animator.
        /// </summary>
        static Sucker Sucker(Transform parent, string name)
        {
            return Scenes.Prefab(() =>
            {
                var g = Scenes.Go(name, parent);
                var sucker = g.AddComponent<Sucker>();
                sucker.anim = g.AddComponent<Animator>();
                sucker.anim.runtimeAnimatorController = suckerAnimator;
                return sucker;
            });
        }

        // The door that replaces a wall: the contact that sends the player into the tunnel (up to the room side of the
        // wall line), the area cleared in front of it, the collider that blocks it while closed, one animated leaf per
        // theme and the gate indicator.
        static RoomObj DoorPrefab()
        {
            return Scenes.Prefab(() =>
            {
                var g = Scenes.Go("Door");
                var obj = g.AddComponent<RoomObj>();
                obj.type = RoomObjType.door;
                var door = g.AddComponent<Door>();
                // The contact's depth of 1.05 is centred at z 0.025, so it spans z -0.5 to 0.55.
                // The clear area spans z -1.5 to 1.5. entryCol starts disabled, in step with the
                // door animator's first state, opened. It is also left out of obj.cols.
                var contact = Scenes.Box(g.transform, "Contact", new Vector3(0, 0.5f, 0.025f), new Vector3(2.2f, 1, 1.05f), 0, true);
                door.plContacter = contact.gameObject.AddComponent<PlayerContact>();
                door.clearArea = Scenes.Box(g.transform, "ClearArea", new Vector3(0, 0.5f, 0), new Vector3(1, 1, 3), 0, true);
                door.entryCol = Scenes.Box(g.transform, "EntryCol", new Vector3(0, 1, 0), new Vector3(1, 2, 1), Scenes.MainWallLayer);
                door.entryCol.enabled = false;
                obj.cols = new Collider[] { contact, door.clearArea };
                // Each leaf gets its own Animator on the shared door controller, plus a receiver
                // pointing back at this door.
                Animator Leaf(string name)
                {
                    var leaf = Scenes.Go(name, g.transform);
                    leaf.AddComponent<DoorAnimationReceiver>().myDoor = door;
                    var anim = leaf.AddComponent<Animator>();
                    anim.runtimeAnimatorController = doorAnimator;
                    return anim;
                }
                door.labDoor = Leaf("LabDoor");
                door.libraryDoor = Leaf("LibraryDoor");
                door.sewerageDoor = Leaf("SewerageDoor");
                door.cyberDoor = Leaf("CyberDoor");
                door.openSFX = Clip("door_open");
                door.closeSFX = Clip("door_close");
                // Every build makes a new Standard-shader material for its indicator.
                Scenes.Go("GateIndicator", g.transform).AddComponent<GateIndicator>().gateIndicatorMaterial = new Material(Shader.Find("Standard")) { name = "GateIndicator" };
                return obj;
            });
        }

        /// <summary>
        /// The tunnel's two end points, two splines, tube and line renderer all live on or under
        /// one Tunnel object.
        /// </summary>
        static Tunnel TunnelPrefab()
        {
            return Scenes.Prefab(() =>
            {
                var g = Scenes.Go("Tunnel");
                var tunnel = g.AddComponent<Tunnel>();
                tunnel.line = g.AddComponent<LineRenderer>();
                tunnel.pos1 = Scenes.Go("Pos1", g.transform).transform;
                tunnel.pos2 = Scenes.Go("Pos2", g.transform).transform;
                tunnel.coreSpline = Scenes.Go("CoreSpline", g.transform).AddComponent<BezierSpline>();
                tunnel.spline = Scenes.Go("Spline", g.transform).AddComponent<BezierSpline>();
                tunnel.tube = Scenes.Go("Tube", g.transform).AddComponent<ProceduralCylinder>();
                return tunnel;
            });
        }
    }
}
