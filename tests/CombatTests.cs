using System;
using System.Linq;
using Host;
using Quasatec;
using Quasatec.Enemies;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using Xunit;

namespace Game.Tests
{
    public class CombatTests
    {
        // A run whose rooms hold the host's combat turret (until the enemies' own prefabs come): the rooms' enemy tile
        // spawns it and the floors list its type. The player stands in the first room with turrets.
        static Play Run(Action prefs = null)
        {
            var play = Play.Home(prefs);
            foreach (var config in LevelConfigMan.instance.levelConfigs)
                foreach (var f in config.levelFloors) f.enemies.Add(new EnemyTypeConfig());
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                if (scene.name != "game") return;
                var turret = Scenes.CombatEnemyPrefab();
                var generator = LevelGenerator.inst;
                foreach (var room in generator.smallRoomsInsts.Concat(generator.mediumRoomsInsts).Concat(generator.bigRoomsInsts))
                {
                    room.tilemap.CompressBounds();
                    foreach (var cell in room.tilemap.cellBounds.allPositionsWithin)
                        if (room.tilemap.GetTile(cell) is SpawnerTile tile && tile.labObjsToSpawn[0].type == RoomObjType.enemy) tile.labObjsToSpawn = new[] { turret };
                }
            };
            play.Run("tap ExitPlayTrigger", "wait 1", "tap ContinueBtn");
            DungeonTests.Generated(play);
            return play;
        }

        static Play Fight(Action prefs = null)
        {
            var play = Run(prefs);
            Func<Room, bool> turrets = r => r.GetComponentsInChildren<Turret>(true).Length > 0;
            DungeonTests.GoTo(play, turrets, r => !turrets(r));
            return play;
        }

        static Room Current => GameManager.instance.currentRoom;

        static Vector3 Middle => Current.transform.position - new Vector3(0.5f, 0, 0.5f);

        static Turret[] Turrets() => Current.GetComponentsInChildren<Turret>().Where(t => t.isAlive).ToArray();

        // Stands the player a few steps from the turret where it is the nearest enemy in sight; the auto-aim zone sees it
        // come in.
        static void StandBy(Play play, Turret turret, float distance = 2.5f)
        {
            var others = Turrets().Where(t => t != turret).Select(t => t.transform.position).ToArray();
            var room = Current.TemplateSize / 2 - new Vector3(2, 0, 2);
            var at = turret.transform.position;
            var spot = Directions.EightDirections.Select(d => at + d.normalized * distance)
                .Where(p => Mathf.Abs(p.x - Middle.x) < room.x && Mathf.Abs(p.z - Middle.z) < room.z)
                .Where(p => Physics.OverlapSphere(p + Vector3.up * 0.5f, 0.6f, Wall.maskValue).Length == 0 && !Physics.Raycast(p + Vector3.up * 0.5f, at - p, distance, Wall.maskValue))
                .OrderByDescending(p => others.Select(o => Vector3.Distance(o, p)).DefaultIfEmpty(99f).Min()).First();
            var player = Control.instance.transform;
            player.position += Vector3.up * 100;
            play.Run("wait 0.05");
            player.position = spot;
            play.Run("wait 0.05");
        }

        // Shoots the turret until it is dead, picking the bullets up when both are out.
        static void Kill(Play play, Turret turret)
        {
            for (int i = 0; i < 6 && turret.isAlive; i++)
            {
                if (BulletManager.instance.GetAvailableCount() == 0) CollectBullets(play);
                StandBy(play, turret);
                Shoot(play);
                play.Run("wait 0.3");
            }
            Assert.False(turret.isAlive);
        }

        // The shot button: on the screen's pad when it shows, else the gamepad's A.
        static void Shoot(Play play) => play.Run(UIGamepad.instance.gameObject.activeInHierarchy ? "tap ShotBtn" : "press A");

        static Quasatec.Bullet Flying() => Engine.AllComponents<Quasatec.Bullet>(false).Single(b => b.isShooting);

        // Walks to each bullet lying on the floor until its magnet pulls it back, as a player picks the bullets up.
        internal static void CollectBullets(Play play)
        {
            for (int i = 0; i < 100 && BulletManager.instance.GetAvailableCount() < 2; i++)
            {
                var bullet = Engine.AllComponents<Quasatec.Bullet>(false).FirstOrDefault(b => !b.isShooting);
                var to = bullet != null ? bullet.transform.position - Control.instance.transform.position : Vector3.zero;
                to.y = 0;
                play.Run("axis " + to.normalized.x + " " + to.normalized.z, "wait 0.1");
            }
            play.Run("axis 0 0");
        }

        // Points the stick at the target and presses the shot button.
        internal static void ShootAt(Play play, GameObject target)
        {
            var to = target.transform.position - Control.instance.transform.position;
            to.y = 0;
            to = to.normalized;
            play.Run("axis " + to.x + " " + to.z, "press A", "axis 0 0");
        }


        [Fact]
        public void TheShotButtonFiresAFreeBulletAlongTheStickOrAtTheNearestEnemyAndClicksWhenNoneIsFree()
        {
            var play = Run();
            play.Run("axis 0 1", "press A", "axis 0 0");
            Assert.True(Vector3.Distance(new Vector3(0, 0, 1), Flying().transform.forward) < 0.01f);
            Assert.Equal("shot", AudioSource.played.Last(c => c != "ricochet"));
            CollectBullets(play);

            Func<Room, bool> turrets = r => r.GetComponentsInChildren<Turret>(true).Length > 0;
            DungeonTests.GoTo(play, turrets, r => !turrets(r));
            Control.instance.godMode = true;
            var turret = Turrets()[0];
            StandBy(play, turret);
            play.Run("axis 0 0", "press A");
            var nearest = Turrets().OrderBy(t => Vector3.Distance(t.transform.position, Control.instance.transform.position)).First();
            var toTurret = nearest.transform.position - Flying().transform.position;
            Assert.True(Vector3.Angle(Flying().transform.forward, new Vector3(toTurret.x, 0, toTurret.z)) < 5f);
            play.Run("press A");
            Assert.Equal(0, BulletManager.instance.GetAvailableCount());
            Assert.DoesNotContain("dry_shot", AudioSource.played);
            play.Run("press A");
            Assert.Contains("dry_shot", AudioSource.played);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void ABulletRicochetsOffWallsStopsAtItsRangeAndHitsEnemiesThatDieAndClearTheRoom()
        {
            var play = Run();
            play.Run("axis 1 0", "press A", "axis 0 0");
            var bullet = Flying();
            var start = bullet.transform.position;
            play.Run("wait 0.5");
            Assert.True(bullet.transform.forward.x < -0.99f);
            Assert.Contains("ricochet", AudioSource.played);
            play.Run("wait 0.5");
            Assert.False(bullet.isShooting);
            Assert.True(bullet.transform.position.x < start.x - 2f);

            Func<Room, bool> turrets = r => r.GetComponentsInChildren<Turret>(true).Length > 0;
            CollectBullets(play);
            DungeonTests.GoTo(play, turrets, r => !turrets(r));
            Control.instance.godMode = true;
            var room = Current;
            var first = Turrets()[0];
            StandBy(play, first);
            Shoot(play);
            play.Run("wait 0.3");
            int damage = DamageFactory.GetDamageClass(bullet).GetDamage(bullet.GetAmmo());
            Assert.Equal(first.GetFullLifes() - damage, first.GetCurrentLifes());
            Assert.False(room.IsClear);
            foreach (var turret in Turrets()) Kill(play, turret);
            play.Run("wait 1.5");
            Assert.True(room.IsClear);
            Assert.All(room.getDoors(), d => Assert.False(d.entryCol.enabled));
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void AStoppedBulletFallsToTheFloorAndFliesBackToThePlayerWhoComesNear()
        {
            var play = Run();
            play.Run("axis 1 0", "press A", "axis 0 0", "wait 1.5");
            var bullet = Engine.AllComponents<Quasatec.Bullet>(false).Single();
            var bullets = Engine.Find("BulletsHandler").GetComponent<Quasatec.UI.BulletsHandler>().bulletsContainer;
            Assert.False(bullet.isShooting);
            Assert.InRange(bullet.transform.position.y, 0f, 0.2f);
            Assert.True(Vector3.Distance(bullet.transform.position, Control.instance.transform.position) > 3f);
            Assert.True(bullets[0].activeSelf && !bullets[1].activeSelf);

            var to = bullet.transform.position - Control.instance.transform.position;
            play.Run("axis " + Math.Sign(to.x) + " 0", "wait 0.3", "axis 0 0", "wait 1.5");
            Assert.False(bullet.gameObject.activeSelf);
            Assert.Equal(2, BulletManager.instance.GetAvailableCount());
            Assert.Contains("bullet_pick", AudioSource.played);
            Assert.True(bullets[1].activeSelf);
        }
    }
}
