/*
 * End-to-end tests of the dungeon run: starting from home, generating a floor, moving between
 * rooms through door tunnels, clearing rooms, the win popup, floor and level progression, and the
 * minimap, plus direct tests of wall-prop footprints and the spanning tree that joins the rooms.
 * The scripted tests all start with StartRun, which rewrites the enemy lists of every floor config
 * and then waits in Generated until a floor exists. GoThrough moves one room at a time. GoTo and
 * VisitAll chain GoThrough calls along the door graph, and both depend on Current being updated
 * after each ride. The tree tests build bare rooms with RoomsAt, triangulate them, and check the
 * Kruskal result in AssertSpanningTree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Delaunay;
using KruskalStuff;
using Quasatec.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class DungeonTests
    {
        // From home a run starts at level 1, floor 1; the floor configs list the given enemy kinds (none: rooms clear on entry).
        internal static Play StartRun(params EnemyType[] enemies)
        {
            var play = Play.Home();
            EnemyTests.NoAmmoDrops();
            // Every floor of every level config gets the same enemy list, so the choice holds for
            // whatever floor the run generates; with no arguments each list is empty.
            foreach (var config in LevelConfigMan.instance.levelConfigs)
                foreach (var f in config.levelFloors) f.enemies = enemies.Select(t => new EnemyTypeConfig { type = t }).ToList();
            // The config lists are rewritten before the run starts, so the first generated floor
            // already uses them.
            play.Run("tap ExitPlayTrigger", "wait 1", "tap ContinueBtn");
            Generated(play);
            return play;
        }

        // Runs until the new floor is generated and the player stands in its main room.
        internal static void Generated(Play play)
        {
            // Polls in 0.1 s steps, up to 200 times, about 20 s of game time, and stops as soon as
            // a GameManager with a current room exists; the asserts below then fail if generation
            // never finished.
            for (int i = 0; i < 200 && (GameManager.instance == null || GameManager.instance.currentRoom == null); i++)
                play.Run("wait 0.1");
            Assert.Equal("game", SceneManager.GetActiveScene().name);
            Assert.NotNull(GameManager.instance.currentRoom);
        }

        /// <summary>
        /// Includes inactive rooms, since only the current room is active, and sorts by Index so
        /// index 0 is the main room and 1 the exit room.
        /// </summary>
        static List<Room> Rooms() => Engine.AllComponents<Room>(true).OrderBy(r => r.Index).ToList();

        internal static Room Current => GameManager.instance.currentRoom;

        /// <summary>
        /// Rounds a normal component to a stick value; a door normal of (0, 0, 1) gives the axis
        /// command "0 -1".
        /// </summary>
        static int Axis(float f) => (int)Math.Round(f);

        // Walks the player into the door from a step inside its room and rides the tunnel to the other room.
        internal static void GoThrough(Play play, Door door)
        {
            // The normal points into the room, so the player starts 1.5 units inside and the axis
            // below pushes against the normal, towards the door.
            Control.instance.transform.position = door.transform.position + door.Normal * 1.5f;
            play.Run("axis " + Axis(-door.Normal.x) + " " + Axis(-door.Normal.z), "wait 0.3", "axis 0 0");
            // Waits while the ride lasts, at most 50 steps of 0.1 s, then gives the arrival
            // another 0.5 s before checking the room.
            for (int i = 0; i < 50 && Control.instance.IsTunneled; i++) play.Run("wait 0.1");
            play.Run("wait 0.5");
            Assert.Equal(door.getOtherDoor(door).OwnerRoom, Current);
        }

        // Goes from room to room through the tree and back, so every room is entered.
        static void VisitAll(Play play, Room room, Room from)
        {
            // Depth-first over the doors; skipping the door back to the room just left is what
            // ends the recursion, so this relies on the tunnels forming a tree, and it returns the
            // player to the starting room.
            foreach (var door in room.getDoors().ToArray())
            {
                var other = door.getOtherDoor(door);
                if (other.OwnerRoom == from) continue;
                GoThrough(play, door);
                VisitAll(play, other.OwnerRoom, room);
                GoThrough(play, other);
            }
        }

        // Goes the shortest way to the first room that is the target, passing only through rooms that can be passed.
        internal static void GoTo(Play play, Func<Room, bool> target, Func<Room, bool> pass)
        {
            // Breadth-first search from the current room: way holds, for each room reached, the
            // doors to walk from Current, so the first target dequeued is the one with the fewest
            // doors.
            var way = new Dictionary<Room, List<Door>> { [Current] = new List<Door>() };
            var queue = new Queue<Room>(new[] { Current });
            while (queue.Count > 0)
            {
                var room = queue.Dequeue();
                // Current itself can be the target, and then the door list is empty and the player
                // does not move.
                if (target(room))
                {
                    foreach (var door in way[room]) GoThrough(play, door);
                    return;
                }
                // The start room is always expanded; other rooms that fail pass are still recorded
                // in way, so they are never queued again, but no path leads through them.
                if (room != Current && !pass(room)) continue;
                foreach (var door in room.getDoors())
                {
                    var next = door.getOtherDoor(door).OwnerRoom;
                    if (way.ContainsKey(next)) continue;
                    way[next] = new List<Door>(way[room]) { door };
                    queue.Enqueue(next);
                }
            }
            Assert.Fail("no way to the room");
        }

        static bool Shown(string name) => Engine.Find(name) != null;

        static string Text(string name) => Engine.Find(name).GetComponent<Text>().text;

        [Fact]
        public void TheFloorJoinsEveryRoomByTunnelsFromDoorToDoor()
        {
            var play = StartRun();

            var rooms = Rooms();
            // Main room and exit room plus three others for this config.
            Assert.Equal(2 + 3, rooms.Count);
            Assert.NotNull(rooms[0].GetComponent<MainRoom>());
            Assert.NotNull(rooms[1].GetComponent<ExitRoom>());
            Assert.Equal(rooms[0], Current);
            Assert.True(Control.instance.gameObject.activeSelf);
            Assert.True(Vector3.Distance(rooms[0].transform.position, Control.instance.transform.position) < 1f);
            // Only the room the player stands in is active; the others are generated but switched
            // off.
            Assert.True(Room.activeRoom == rooms[0] && rooms[0].gameObject.activeSelf && !rooms[2].gameObject.activeSelf);
            for (int i = 0; i < rooms.Count; i++)
                for (int j = i + 1; j < rooms.Count; j++)
                {
                    var gap = rooms[i].transform.position - rooms[j].transform.position;
                    // Axis-aligned overlap check: two rooms are apart when their centres differ on
                    // x or on z by at least half the sum of their template sizes, e.g. widths 20
                    // and 30 need a gap of 25.
                    Assert.True(Math.Abs(gap.x) >= (rooms[i].TemplateSize.x + rooms[j].TemplateSize.x) / 2 || Math.Abs(gap.z) >= (rooms[i].TemplateSize.z + rooms[j].TemplateSize.z) / 2);
                }

            var tunnels = Engine.AllComponents<Tunnel>(true);
            // Rooms minus one tunnels, together with the reachability check below, means the
            // tunnels form a tree.
            Assert.Equal(rooms.Count - 1, tunnels.Count);
            var joined = new HashSet<Room> { rooms[0] };
            // Repeating the sweep once per room is enough, because every sweep adds at least the
            // next layer of rooms touching those already joined.
            for (int pass = 0; pass < rooms.Count; pass++)
                foreach (var t in tunnels)
                    if (joined.Contains(t.r1) || joined.Contains(t.r2)) { joined.Add(t.r1); joined.Add(t.r2); }
            Assert.Equal(rooms.Count, joined.Count);
            foreach (var t in tunnels)
            {
                Assert.Equal(t.r1, t.door1.OwnerRoom);
                Assert.Equal(t.r2, t.door2.OwnerRoom);
                Assert.Equal(t.door2, t.door1.getOtherDoor(t.door1));
                // Each spline end lies one unit outside its door, against the door's inward
                // normal.
                Assert.True(Vector3.Distance(t.spline.GetPoint(0), t.door1.transform.position - t.door1.Normal) < 0.01f);
                Assert.True(Vector3.Distance(t.spline.GetPoint(1), t.door2.transform.position - t.door2.Normal) < 0.01f);
                // The tunnel can be shorter than the straight door-to-door distance by at most the
                // two one-unit offsets at its ends.
                Assert.True(t.Length >= Vector3.Distance(t.door1.transform.position, t.door2.transform.position) - 2f);
            }
            // Every room has exactly one door for each tunnel that touches it.
            Assert.All(rooms, r => Assert.Equal(tunnels.Count(t => t.r1 == r || t.r2 == r), r.getDoors().Count));
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void EachTunnelsTubeHasItsRingsOnTheSplineFromEndToEnd()
        {
            StartRun();
            foreach (var t in Engine.AllComponents<Tunnel>(true))
            {
                var verts = t.tube.GetComponent<MeshFilter>().mesh.vertices;
                // The mesh vertices come in rows of radialSegments + 1, one row per height segment
                // boundary, so row r starts at index r * columns.
                int columns = t.tube.radialSegments + 1;
                for (int row = 0; row <= t.tube.heightSegments; row++)
                {
                    var ring = verts.Skip(row * columns).Take(columns - 1).ToArray();
                    // The mean of the first radialSegments vertices of a row is taken as the
                    // ring's centre.
                    var centre = ring.Aggregate(Vector3.zero, (a, v) => a + v) / ring.Length;
                    // Row r sits at spline parameter r / heightSegments; with 10 segments row 5
                    // must be centred on GetPoint(0.5).
                    Assert.True(Vector3.Distance(t.spline.GetPoint((float)row / t.tube.heightSegments), centre) < 0.01f);
                }
            }
        }

        [Fact]
        public void WalkingIntoADoorRidesTheTunnelToTheOtherRoom()
        {
            var play = StartRun();
            var door = Current.getDoors()[0];
            var other = door.getOtherDoor(door);
            var tunnel = door.GetTunnel;

            // Same start as GoThrough, but checked halfway to see the state during the ride.
            Control.instance.transform.position = door.transform.position + door.Normal * 1.5f;
            play.Run("axis " + Axis(-door.Normal.x) + " " + Axis(-door.Normal.z), "wait 0.3", "axis 0 0");
            Assert.True(Control.instance.IsTunneled);
            // The room ahead is switched on while the player is still inside the tunnel.
            Assert.True(other.OwnerRoom.gameObject.activeSelf);
            var onTheWay = Control.instance.transform.position;
            Assert.True(Vector3.Distance(onTheWay, door.transform.position) > 1f && Vector3.Distance(onTheWay, other.transform.position) > 1f);

            // The wait grows with tunnel length: a 50-unit tunnel waits 50 / 25 + 0.5 = 2.5 s.
            play.Run("wait " + (tunnel.Length / 25 + 0.5f));
            Assert.False(Control.instance.IsTunneled);
            Assert.Equal(other.OwnerRoom, Current);
            Assert.Equal(other.OwnerRoom, Room.activeRoom);
            // The player lands near the point one unit inside the far door, within 3 units.
            Assert.True(Vector3.Distance(Control.instance.transform.position, other.transform.position + other.Normal) < 3f);
            // Leaving a room deactivates it again.
            Assert.False(door.OwnerRoom.gameObject.activeSelf);
            Assert.True(other.OwnerRoom.IsClear);
            Assert.Equal(other.OwnerRoom.name, Room.currRoomName);
        }

        [Fact]
        public void EnteringARoomClosesItsDoorsUntilItsEnemiesAreDead()
        {
            // Every enemy type is allowed, so rooms other than the main room get enemies.
            var play = StartRun(EnemyType.AngryBrain, EnemyType.Slowboat, EnemyType.Sweety, EnemyType.Slytherin, EnemyType.Tank, EnemyType.Turret, EnemyType.Unicorn, EnemyType.Mimicry);
            // Counting inactive children too lets the search see enemies in rooms that have not
            // been entered yet.
            Func<Room, bool> hasEnemies = r => r.GetComponentsInChildren<Enemy>(true).Length > 0;
            // Only rooms without enemies are passed, so the way never leads through a room whose
            // doors would close.
            GoTo(play, hasEnemies, r => !hasEnemies(r));
            var room = Current;
            var enemies = room.GetComponentsInChildren<Enemy>();

            Assert.NotEmpty(enemies);
            Assert.False(room.IsClear);
            // An enabled entry collider on each door is what closes it.
            Assert.All(room.getDoors(), d => Assert.True(d.entryCol.enabled));
            // The gate indicator texture offset is 0 while the door is closed and 1 once the room
            // is clear.
            Assert.Equal(0f, room.getDoors()[0].GetComponentInChildren<GateIndicator>().gateIndicatorMaterial.mainTextureOffset.x);
            var door = room.getDoors()[0];
            Control.instance.transform.position = door.transform.position + door.Normal * 1.5f;
            // Walking into a closed door leaves the player in the room and never starts a tunnel
            // ride.
            play.Run("axis " + Axis(-door.Normal.x) + " " + Axis(-door.Normal.z), "wait 0.5", "axis 0 0", "wait 0.5");
            Assert.False(Control.instance.IsTunneled);
            Assert.Equal(room, Current);

            // All enemies but one are killed, and the room must stay closed while any enemy is
            // left.
            foreach (var e in enemies.Skip(1)) e.Hit(1000, BulletType.Base);
            play.Run("wait 1.5");
            Assert.False(room.IsClear);

            enemies[0].Hit(1000, BulletType.Base);
            play.Run("wait 1.5");
            Assert.True(room.IsClear);
            Assert.All(room.getDoors(), d => Assert.False(d.entryCol.enabled));
            // Once the last enemy dies the entry colliders are switched off and the door can be
            // used again.
            Assert.Equal(1f, door.GetComponentInChildren<GateIndicator>().gateIndicatorMaterial.mainTextureOffset.x);
            GoThrough(play, door);
        }

        [Fact]
        public void TheExitOfAClearedFloorShowsTheWinPopup()
        {
            var play = StartRun();
            GoTo(play, r => r.GetComponent<ExitRoom>() != null, r => true);
            play.Run("wait 1");
            var exit = Current;
            // The way to the exit may pass through every room (rooms in a row); otherwise the exit does nothing yet.
            if (!LevelFloor.inst.IsClear)
            {
                // The first press also wakes the gamepad if the stick has not.
                Control.instance.transform.position = exit.transform.position;
                play.Run("wait 0.2", "press A", "press A", "wait 2");
                Assert.False(Shown("PopupWin(Clone)"));
                VisitAll(play, exit, null);
            }
            // After every room has been visited the floor counts as clear.
            play.Run("wait 1");
            Assert.True(LevelFloor.inst.IsClear);
            // The cleared-rooms label shows "1.00" once every room on the floor is clear.
            Assert.Equal("1.00", Text("ClearedRooms"));
            Control.instance.transform.position = exit.transform.position;
            // Pressing A at the exit of a cleared floor shows the popup with a delay: not yet
            // after 0.5 s, but there after another second.
            play.Run("wait 0.2", "press A", "press A", "wait 0.5");
            Assert.False(Shown("PopupWin(Clone)"));
            play.Run("wait 1");

            Assert.True(Shown("PopupWin(Clone)"));
            Assert.Equal("FLOOR 1/3", Text("FloorNumber"));
            Assert.True(Shown("WinResumeBtn") && Shown("SaveResumeBtn") && Shown("SaveHomeBtn"));
            // The level-complete button and boss icon only appear on the last floor.
            Assert.False(Shown("LevelCompleteBtn") || Shown("BossIcon"));
        }

        [Fact]
        public void FloorsGoOneToLastThenTheBossThenTheNextLevel()
        {
            var play = StartRun();
            int firstRooms = Rooms().Count;
            // The popup is opened directly, without clearing the floor, to step through the three
            // floors of level 1.
            for (int floor = 1; floor <= 3; floor++)
            {
                GameplayCanvas.instance.ShowPopupWin();
                play.Run("wait 0.1");
                Assert.Equal("Level: 1", Text("Level"));
                Assert.Equal("Floor: " + floor, Text("Floor"));
                // Only the popup of the third floor shows the boss icon.
                Assert.Equal(floor == 3, Shown("BossIcon"));
                play.Run("tap WinResumeBtn");
                Generated(play);
                // The saved floor stays at 1, because resuming moves to the next floor without
                // saving it.
                Assert.Equal(1, PlayerPrefs.GetInt("levelFloor"));
            }
            // After the third floor the floor index is -1, and the level generates three rooms,
            // the third a boss room.
            Assert.Equal(-1, LevelConfigMan.instance.getLevelFloor());
            var rooms = Rooms();
            Assert.Equal(3, rooms.Count);
            Assert.Equal("BossRoom(Clone)", rooms[2].name);
            Assert.True(firstRooms > 3);

            GameplayCanvas.instance.ShowPopupWin();
            play.Run("wait 0.1");
            Assert.Equal("Floor: -1", Text("Floor"));
            // On this floor the popup hides the resume and save buttons and the floor number,
            // leaving level complete.
            Assert.False(Shown("WinResumeBtn") || Shown("SaveResumeBtn") || Shown("SaveHomeBtn") || Shown("FloorNumber"));
            play.Run("tap LevelCompleteBtn", "wait 1");

            Assert.Equal("04 HOME", SceneManager.GetActiveScene().name);
            // Completing the level saves level 2 and resets the saved floor to 1 before going
            // home.
            Assert.Equal(2, PlayerPrefs.GetInt("level"));
            Assert.Equal(1, PlayerPrefs.GetInt("levelFloor"));
            play.Run("tap ExitPlayTrigger", "wait 1");
            Assert.Equal("LEVEL 2", Text("LevelTitle"));
            play.Run("tap ContinueBtn");
            Generated(play);
            play.Run("wait 0.1");
            Assert.Equal("Level: 2", Text("Level"));
            Assert.Equal("Floor: 1", Text("Floor"));
        }

        [Fact]
        public void SaveButtonsWithoutAVideoGoOnWithoutSaving()
        {
            var play = StartRun();
            // Adds 50 to the session currency, to check below that it is not banked.
            ZenroTia.Bank.instance.AddMainCurrencySession(50);
            GameplayCanvas.instance.ShowPopupWin();
            play.Run("tap SaveResumeBtn", "wait 0.1");
            Generated(play);
            // Save-resume still moves on to floor 2, but neither the saved floor nor the main
            // currency changes.
            Assert.Equal(2, LevelConfigMan.instance.getLevelFloor());
            Assert.Equal(1, PlayerPrefs.GetInt("levelFloor"));
            Assert.Equal(0, ZenroTia.Bank.mainCurrency);

            GameplayCanvas.instance.ShowPopupWin();
            play.Run("tap SaveHomeBtn", "wait 1");
            Assert.Equal("04 HOME", SceneManager.GetActiveScene().name);
            Assert.Equal(2, LevelConfigMan.instance.getLevelFloor());
            Assert.Equal(1, PlayerPrefs.GetInt("levelFloor"));
            Assert.Equal(0, ZenroTia.Bank.mainCurrency);
        }

        [Fact]
        public void TheMinimapDrawsTheRoomsAndMarksWhereThePlayerIs()
        {
            var play = StartRun();
            var rooms = Rooms();
            // One minimap mark per room and one connection per tunnel.
            var marks = Engine.AllComponents<MinimapRoom>(true);
            Assert.Equal(rooms.Count, marks.Count);
            Assert.Equal(rooms.Count - 1, Engine.AllComponents<MinimapRoomConnection>(true).Count);
            Func<string, int> count = name => marks.Count(m => m.transform.Find(name).gameObject.activeSelf);
            Assert.Equal(1, count("PlayerMark"));
            Assert.Equal(1, count("ExitMark"));
            // At the start one room carries the player mark, one the exit mark and one, the main
            // room, the clear mark.
            Assert.Equal(1, count("ClearMark"));

            var door = Current.getDoors()[0];
            GoThrough(play, door);
            Assert.Equal(1, count("PlayerMark"));
            // Entering an empty room clears it, so a second clear mark appears while the player
            // mark moves.
            Assert.Equal(2, count("ClearMark"));
            Assert.Equal("Room: " + Current.name, Text("CurrentRoom"));
        }

        [Fact]
        public void AWallPropFacingABackWallFirstKeepsItsFootprintUnturned()
        {
            Engine.Reset();
            var map = new GameObject("Tilemap").AddComponent<Tilemap>();
            var back = (SpawnerTile)ScriptableObject.CreateInstance(typeof(SpawnerTile));
            var left = (SpawnerTile)ScriptableObject.CreateInstance(typeof(SpawnerTile));
            var prop = (WallPropTile)ScriptableObject.CreateInstance(typeof(WallPropTile));
            back.faceDir = WallFace.back;
            left.faceDir = WallFace.left;
            prop.sizeType = SizeType._1x2;
            // The back wall tile sits at (0, 0), the prop at (1, 1) and the left wall tile at (2,
            // 2).
            map.SetTile(new Vector3Int(0, 0, 0), back);
            map.SetTile(new Vector3Int(1, 1, 0), prop);
            map.SetTile(new Vector3Int(2, 2, 0), left);

            // The 1x2 prop keeps its unturned footprint of 1 by 2, with its centre half a tile
            // lower in y.
            Assert.Equal(new Vector3(1, 2, 0), prop.size(map, new Vector3Int(1, 1, 0)));
            Assert.Equal(new Vector3(0, -0.5f, 0), prop.centerOffset(map, new Vector3Int(1, 1, 0)));
        }

        // Rooms at the given centres, as the generator has them after init (an empty template, so no objects).
        static List<Room> RoomsAt(params (int x, int z)[] centres)
        {
            var rooms = new List<Room>();
            foreach (var c in centres)
            {
                // Each room gets a collider, a grid and a tilemap before init.
                var g = new GameObject("Room");
                var room = g.AddComponent<Room>();
                room.collider = g.AddComponent<BoxCollider>();
                room.gridMap = new GameObject("Grid");
                room.tilemap = room.gridMap.AddComponent<Tilemap>();
                // Indexes follow insertion order, 0 to n-1, which AssertSpanningTree uses as the
                // graph's vertices.
                room.init(new Vector3(c.x, 0, c.z), rooms.Count, null, 0);
                rooms.Add(room);
            }
            return rooms;
        }

        // The triangulation's edges as the generator hands them to the tree.
        static (int vertices, Graph tree) TreeOf(List<Room> rooms)
        {
            var edges = new List<GraphInputInfo>();
            var used = new HashSet<int>();
            // Each triangle gives its three edges, so an edge shared by two triangles is added
            // twice, and not always in the same direction.
            foreach (var t in DelaunayStuff.TriangulateByFlippingEdges(rooms))
                foreach (var (a, b) in new[] { (t.v1, t.v2), (t.v2, t.v3), (t.v3, t.v1) })
                {
                    // Edges are weighted by the distance between the two rooms' vertex positions.
                    edges.Add(new GraphInputInfo(a.ownerRoom.Index, b.ownerRoom.Index, (a.position - b.position).magnitude));
                    used.Add(a.ownerRoom.Index);
                    used.Add(b.ownerRoom.Index);
                }
            // The vertex count is the number of distinct room indexes found in any triangle, so
            // rooms left out of the triangulation lower it.
            var tree = new Graph(edges, used.Count);
            tree.MST_Kruskal();
            return (used.Count, tree);
        }

        static void AssertSpanningTree(List<Room> rooms)
        {
            var (vertices, tree) = TreeOf(rooms);
            // Every room, including rooms that share a centre, must appear in the triangulation.
            Assert.Equal(rooms.Count, vertices);
            // Rooms minus one edges and all rooms joined from room 0 make the result a spanning
            // tree.
            Assert.Equal(rooms.Count - 1, tree.mst.Count);
            var joined = new HashSet<int> { 0 };
            for (int pass = 0; pass < rooms.Count; pass++)
                foreach (var e in tree.mst)
                    if (joined.Contains(e.u) || joined.Contains(e.v)) { joined.Add(e.u); joined.Add(e.v); }
            Assert.Equal(rooms.Count, joined.Count);
        }

        public static TheoryData<(int, int)[]> Layouts => new TheoryData<(int, int)[]>
        {
            // The layouts cover two rooms, rooms in a row, a 3 by 3 grid, and rooms that share a
            // centre with another.
            new[] { (0, 0), (25, 0) },
            new[] { (0, 0), (20, 0), (40, 0), (60, 0) },
            new[] { (0, 0), (0, 20), (0, 40), (30, 20) },
            new[] { (0, 0), (20, 0), (0, 20), (20, 20), (40, 0), (40, 20), (0, 40), (20, 40), (40, 40) },
            new[] { (0, 0), (0, 0), (20, 5), (-10, 30) },
            new[] { (0, 0), (30, 0), (30, 0), (60, 0) },
        };

        [Theory]
        [MemberData(nameof(Layouts))]
        public void TheTreeJoinsEveryRoomWithOneEdgeLessThanRooms((int, int)[] centres)
        {
            Engine.Reset();
            AssertSpanningTree(RoomsAt(centres));
        }

        [Fact]
        public void TheTreeJoinsEveryRoomOfRandomFloors()
        {
            Engine.Reset();
            // A fixed seed makes the 50 floors the same on every run.
            var random = new System.Random(7);
            for (int floor = 0; floor < 50; floor++)
            {
                var centres = new HashSet<(int, int)>();
                // Three to eleven rooms, since the upper bound is exclusive; centres lie on a
                // 10-unit grid from -60 to 60, kept distinct by the set.
                int count = random.Next(3, 12);
                while (centres.Count < count) centres.Add((random.Next(-6, 7) * 10, random.Next(-6, 7) * 10));
                AssertSpanningTree(RoomsAt(centres.ToArray()));
            }
        }

        [Fact]
        public void TheTreeTakesTheShortestEdgesOnceWhateverTheirRepeatsAndDirections()
        {
            // Each edge appears twice, once in each direction.
            var edges = new List<GraphInputInfo>
            {
                new GraphInputInfo(0, 1, 5), new GraphInputInfo(1, 0, 5), new GraphInputInfo(1, 2, 9),
                new GraphInputInfo(2, 0, 3), new GraphInputInfo(0, 2, 3), new GraphInputInfo(2, 1, 9),
            };
            var tree = new Graph(edges, 3);
            tree.MST_Kruskal();

            // The tree keeps the 0-2 edge of weight 3 and the 0-1 edge of weight 5, in ascending
            // order, and drops both copies of the 9 edge, which would close a cycle.
            Assert.Equal(new[] { 3f, 5f }, tree.mst.Select(e => e.weight));
        }
    }
}
