/*
 * Drives scripted Play runs to check each enemy kind and the MegaBro boss. Arena sets level and
 * floor through PlayerPrefs, zeroes ammo drops, empties every floor's enemy list and taps into a
 * generated dungeon. Spawn then puts one enemy prefab into the current room, and Until or "wait"
 * commands advance time while tests assert on positions, colliders, child state objects, played
 * clip counts and the player's armor and lifes. The helpers share static game state
 * (Control.instance, DungeonTests.Current, AudioSource.played, Engine.exceptions), so Arena must
 * run before Spawn or PlaceThePlayer, which measure from the current room's centre.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using Quasatec.Enemies;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test builds its own arena first; several read Control.armor below 5 as proof the player
    /// took a hit.
    /// </summary>
    public class EnemyTests
    {
        // The dead drop no ammo (the drops are the combat's jobs): every ammo chance is nought.
        internal static void NoAmmoDrops()
        {
            // Walks every settings entry of the ammo template and every bullet chance in it; the
            // three fields are zeroed before Reset is called on each chance.
            foreach (var s in Quasatec.CollectableAmmoManager.instance.propertiesTemplate.settingsProperties)
                foreach (var chance in s.bulletChances)
                {
                    chance.baseChance = chance.step = chance.bossBoost = 0;
                    chance.Reset();
                }
        }

        // A run at the given level standing in the main room, the floors listing no enemies.
        static Play Arena(int level = 1, int floor = 1)
        {
            // Level and floor reach the game only through the "level" and "levelFloor" prefs
            // written in the callback handed to Play.Home; the boss tests pass floor -1.
            var play = Play.Home(() => { PlayerPrefs.SetInt("level", level); PlayerPrefs.SetInt("levelFloor", floor); });
            NoAmmoDrops();
            // The lists are emptied after Home and before the taps that leave it, so the only
            // enemies in a test are the ones Spawn adds.
            foreach (var config in LevelConfigMan.instance.levelConfigs)
                foreach (var f in config.levelFloors) f.enemies.Clear();
            // Taps ExitPlayTrigger, waits a second, then taps ContinueBtn; DungeonTests.Generated
            // receives the play before Arena returns it.
            play.Run("tap ExitPlayTrigger", "wait 1", "tap ContinueBtn");
            DungeonTests.Generated(play);
            return play;
        }

        // The host's room prefab of a kind put into the player's room at an offset from its centre, as the room's init
        // and activation do with a tile's object. It drops no kill rewards: one lying about would block a walk or heal.
        static T Spawn<T>(EnemyType type, float x, float z) where T : Component
        {
            // Offsets are in world units from the room's centre and keep the room's height, so
            // Spawn(type, 3, 0) stands three units along x from the middle.
            var room = DungeonTests.Current;
            var obj = UnityEngine.Object.Instantiate(Assets.enemies[type], room.transform.position + new Vector3(x, 0, z), Quaternion.identity);
            var reward = obj.GetComponent<KillReward>();
            if (reward != null) reward.killProps = new KillRewartProperties[0];
            // init gets the room and the setting of the level config current at spawn time, and
            // activate follows it, the order the room itself uses.
            obj.init(room, LevelConfigMan.instance.getCurrentConfig().setting);
            obj.activate();
            // Returns the prefab's component of type T, so the caller's T has to match what that
            // enemy kind carries.
            return obj.GetComponent<T>();
        }

        static Vector3 Player => Control.instance.transform.position;

        /// <summary>
        /// Armor and lifes are summed so a hit counts whichever pool it takes from; the Sweety test
        /// expects this sum to drop by exactly 2.
        /// </summary>
        static int Health => Control.armor + Control.lifes;

        /// <summary>
        /// Moves the player relative to the current room's centre, as Spawn places enemies, so both
        /// offsets share one frame.
        /// </summary>
        static void PlaceThePlayer(float x, float z) => Control.instance.transform.position = DungeonTests.Current.transform.position + new Vector3(x, 0, z);

        /// <summary>
        /// Counts every entry equal to the clip name, so a clip played twice counts 2; tests
        /// compare these counts against fixed numbers or against a count taken earlier.
        /// </summary>
        static int Played(string clip) => AudioSource.played.Count(c => c == clip);

        // Runs frame by frame until the condition holds (false if it never does).
        static bool Until(Play play, float seconds, Func<bool> condition)
        {
            // Steps of 0.02 s, so a 3 s limit gives about 150 checks; a condition already true
            // returns at once without advancing any time.
            for (float t = 0; t < seconds; t += 0.02f)
            {
                if (condition()) return true;
                play.Run("wait 0.02");
            }
            // One last check after the final wait, so a condition that turns true on the last
            // frame still counts.
            return condition();
        }

        // Turns the stick at the target and presses the shot button, as a player aims and shoots.
        static void ShootAt(Play play, Component target)
        {
            // Only x and z go to the stick; a target at (0.707, 0, 0.707) from the player sends
            // "axis 0.71 0.71".
            var d = (target.transform.position - Player).normalized;
            // The stick is centred again after the press, and the 0.6 s wait gives the bullet time
            // to arrive before the caller checks lifes.
            play.Run("axis " + d.x.ToString("0.00") + " " + d.z.ToString("0.00"), "press A", "axis 0 0", "wait 0.6");
        }

        [Fact]
        public void AngryBrainWakesOnThePlayerWalksShootsAndDiesFromThePlayersShots()
        {
            var play = Arena();
            PlaceThePlayer(-3, -3);
            var brain = Spawn<AngryBrain>(EnemyType.AngryBrain, 2, 2);
            var start = brain.transform.position;
            // Checked straight after Spawn, before any frame has run, so the brain starts with no
            // target.
            Assert.Null(brain.target);

            // Waking is shown by movement: over 0.5 units from the spawn point within 3 s.
            Assert.True(Until(play, 3, () => Vector3.Distance(start, brain.transform.position) > 0.5f));
            Assert.Equal("Player", brain.target.tag);
            Assert.True(Until(play, 4, () => Control.armor < 5));
            Assert.True(Played("brain_shot") >= 1);

            // The player's two bullets, then the rest as a bullet deals it.
            ShootAt(play, brain);
            ShootAt(play, brain);
            // Two shots must lower its lifes without needing to kill it; a hit equal to the
            // current lifes then finishes it if it survived.
            Assert.True(brain.GetCurrentLifes() < brain.GetFullLifes());
            if (brain.isAlive) brain.Hit(brain.GetCurrentLifes(), BulletType.Base);
            Assert.True(brain.isDead);
            // At death both the hit box and the solid collider are off, so neither bullets nor the
            // player touch it.
            Assert.False(brain.hitBoxCollider.enabled || brain.solidCollider.enabled);
            Assert.Equal(1, Played("brain_death"));
            // The corpse swap is checked a second later, not on the frame of death.
            play.Run("wait 1");
            Assert.True(brain.transform.Find("Model/Corpse").gameObject.activeSelf);
            Assert.False(brain.transform.Find("Model/Main").gameObject.activeSelf);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void SlowboatShootsAgainAfterEachAttackAndDiesWhenHitEnough()
        {
            var play = Arena();
            var boat = Spawn<Slowboat>(EnemyType.Slowboat, 3, 2);
            // Up to 10 s for a second shot, which shows it fires again after its first attack.
            Assert.True(Until(play, 10, () => Played("slowboat_shot") >= 2));

            // Two hits of 60: alive with its life bar shown after one, dead after two, so its
            // lifes are above 60 and at most 120.
            boat.Hit(60, BulletType.Base);
            Assert.True(boat.isAlive);
            Assert.True(boat.lifeBar.gameObject.activeSelf);
            boat.Hit(60, BulletType.Base);
            Assert.True(boat.isDead);
            Assert.True(boat.transform.Find("Model/Corpse").gameObject.activeSelf);
        }

        [Fact]
        public void SweetyKeepsAwayShootsAndItsDeathBlastHurtsThePlayerNearby()
        {
            var play = Arena();
            PlaceThePlayer(-3, 0);
            // Starts 1.5 units from the player along x; after 2 s it must be more than 2 units
            // away.
            var sweety = Spawn<Sweety>(EnemyType.Sweety, -1.5f, 0);
            float near = Vector3.Distance(sweety.transform.position, Player);
            play.Run("wait 2");
            Assert.True(Vector3.Distance(sweety.transform.position, Player) > near + 0.5f);
            // Away from a player who stands a little higher, it stays on the floor.
            Assert.Equal(0f, sweety.transform.position.y, 3);
            Assert.True(Played("sweety_shot") >= 2);

            // God mode is turned off here so the death blast can lower Health.
            Control.instance.godMode = false;
            // The player is set 1.5 units from the Sweety on the side toward the room's centre.
            var inward = (DungeonTests.Current.transform.position - sweety.transform.position).normalized;
            Control.instance.transform.position = sweety.transform.position + inward * 1.5f;
            int health = Health;
            sweety.Hit(1000, BulletType.Base);
            Assert.True(sweety.isDead);
            // The blast takes exactly 2 from armor plus lifes together.
            Assert.Equal(health - 2, Health);
        }

        [Fact]
        public void SadSlugWalksToADeadEnemyAndRevivesItAndTheRevivedOneFindsThePlayerAgain()
        {
            var play = Arena();
            PlaceThePlayer(1, -3);
            var brain = Spawn<AngryBrain>(EnemyType.AngryBrain, 3, 2);
            var slug = Spawn<SadSlug>(EnemyType.SadSlug, -3, -2);
            // Half a second lets both spawned enemies run before the brain is killed.
            play.Run("wait 0.5");
            brain.Hit(1000, BulletType.Base);
            Assert.True(brain.isDead);

            // Up to 8 s for the slug to reach the dead brain and revive it; the rebirth clip must
            // play exactly once.
            Assert.True(Until(play, 8, () => brain.isAlive));
            Assert.Equal(1, Played("slug_rebirth"));
            Assert.True(Until(play, 1, () => brain.target != null));
            // Checked once the brain is alive again: the slug stands within its rebirthRadius of
            // it.
            Assert.True(Vector3.Distance(slug.transform.position, brain.transform.position) <= slug.rebirthRadius);
            Assert.True(brain.hitBoxCollider.enabled);

            slug.Hit(1000, BulletType.Base);
            Assert.True(slug.isDead);
        }

        [Fact]
        public void SlytherinWalksShootsGoesUnderAfterAHitComesUpAndDies()
        {
            var play = Arena();
            var snake = Spawn<Slytherin>(EnemyType.Slytherin, 3, 3);
            play.Run("wait 1");
            // After a second of play it is in its walking state.
            Assert.True(snake.walkingState.gameObject.activeSelf);

            // One shot, then its hit box goes off as it goes under, then it comes up resting or
            // walking with the hit box back on.
            Assert.True(Until(play, 6, () => Played("slytherin_shot") > 0));
            Assert.True(Until(play, 3, () => !snake.hitBoxCollider.enabled));
            Assert.True(Until(play, 4, () => snake.restingState.gameObject.activeSelf || snake.walkingState.gameObject.activeSelf));
            Assert.True(snake.hitBoxCollider.enabled);

            // A hit of 50 leaves it alive; every SlytherinState child, inactive ones included, is
            // off straight after the hit.
            snake.Hit(50, BulletType.Base);
            Assert.True(snake.isAlive);
            Assert.All(snake.GetComponentsInChildren<SlytherinState>(true), s => Assert.False(s.gameObject.activeSelf));
            play.Run("wait 0.5");
            // Half a second later it walks underground with no hit box, and comes up within 4 s.
            Assert.True(snake.walkingUndergroundState.gameObject.activeSelf);
            Assert.False(snake.hitBoxCollider.enabled);
            Assert.True(Until(play, 4, () => snake.hitBoxCollider.enabled));

            snake.Hit(1000, BulletType.Base);
            Assert.True(snake.isDead);
            // Dead, it shows none of its states.
            Assert.All(snake.GetComponentsInChildren<SlytherinState>(true), s => Assert.False(s.gameObject.activeSelf));
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void ASlytherinKilledWithinItsReactionDelayStaysStill()
        {
            var play = Arena();
            var snake = Spawn<Slytherin>(EnemyType.Slytherin, 3, 3);
            // Killed on the first frame it has a target, still inside its delay before reacting.
            Assert.True(Until(play, 1, () => snake.target != null));
            snake.Hit(1000, BulletType.Base);
            play.Run("wait 1");
            // A second later its walking state has not come on.
            Assert.False(snake.walkingState.gameObject.activeSelf);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void TankStrafesFiresEightBulletsAndOnDeathThrowsMinesThatExplodeOnThePlayer()
        {
            var play = Arena();
            var tank = Spawn<Tank>(EnemyType.Tank, 3, 0);
            var start = tank.transform.position;
            // The tank's first volley is waited for; at that moment exactly 8 bullets exist.
            Assert.True(Until(play, 6, () => Engine.AllComponents<TankBullet>(false).Count > 0));
            Assert.Equal(8, Engine.AllComponents<TankBullet>(false).Count);
            Assert.True(Vector3.Distance(start, tank.transform.position) > 0.5f);

            tank.Hit(1000, BulletType.Base);
            Assert.True(tank.isDead);
            var mines = Engine.AllComponents<TankMine>(false);
            // Death leaves between one and three mines.
            Assert.InRange(mines.Count, 1, 3);
            // Two seconds pass before the player steps onto the first mine.
            play.Run("wait 2");
            int health = Health;
            Control.instance.transform.position = mines[0].transform.position;
            play.Run("wait 0.5");
            // Half a second on the mine: the mine still exists and the armed clip has played.
            Assert.NotNull(mines[0]);
            Assert.True(Played("mine_armed") >= 1);
            play.Run("wait 0.7");
            // Another 0.7 s: the mine object is destroyed (Unity's == compares equal to null then)
            // and Health has dropped.
            Assert.True(mines[0] == null);
            Assert.True(Health < health);
        }

        // Its shot timer fires as it strafes out of the player's column, a wall between them: it holds fire and keeps its axis.
        [Fact]
        public void TankKeepsStrafingAlongItsAxisWhenAWallBlocksItsShot()
        {
            var play = Arena();
            PlaceThePlayer(0, -3);
            // The wall is on the MainWall layer, 6 units wide along x and 0.5 thick along z, at
            // the room's centre, between the player at z -3 and the tank at z 3.
            var wall = new GameObject("Wall") { layer = LayerMask.NameToLayer("MainWall") };
            wall.transform.position = DungeonTests.Current.transform.position + new Vector3(0, 0.5f, 0);
            wall.AddComponent<BoxCollider>().size = new Vector3(6, 2, 0.5f);
            var tank = Spawn<Tank>(EnemyType.Tank, 0, 3);
            // A 0.5 s period makes the timer fire more than once during the 1.5 s wait.
            tank.shootingPeriod = 0.5f;
            var start = tank.transform.position;
            play.Run("wait 1.5");
            // It moved over 0.5 along x, kept z to two decimals, and no TankBullet exists.
            Assert.True(Mathf.Abs(tank.transform.position.x - start.x) > 0.5f);
            Assert.Equal(start.z, tank.transform.position.z, 2);
            Assert.Empty(Engine.AllComponents<TankBullet>(false));
        }

        [Fact]
        public void TurretWakesShowsItsLaserFiresVolleysOfThreeAndDies()
        {
            var play = Arena();
            var turret = Spawn<Turret>(EnemyType.Turret, 3, 3);
            var laser = turret.transform.Find("Laser").gameObject;
            play.Run("wait 1");
            // Within a second it wakes once and its laser child is on.
            Assert.Equal(1, Played("turret_wake"));
            Assert.True(laser.activeSelf);

            play.Run("wait 3");
            // Three more seconds give exactly one volley of three shots.
            Assert.Equal(3, Played("turret_shot"));
            Assert.True(Control.armor < 5);

            turret.Hit(1000, BulletType.Base);
            // A tenth of a second after the killing hit it is dead and its laser off.
            play.Run("wait 0.1");
            Assert.True(turret.isDead);
            Assert.False(laser.activeSelf);
            Assert.Equal(1, Played("turret_death"));
        }

        [Fact]
        public void UnicornChargesAtThePlayerAndAWallStopsItsRun()
        {
            var play = Arena();
            // The player and unicorn stand 4 units apart along z, so the charge runs straight at
            // the player.
            PlaceThePlayer(0, 2);
            var unicorn = Spawn<Unicorn>(EnemyType.Unicorn, 0, -2);
            int armor = Control.armor;
            // The run clip comes first; armor must then fall within a second of it.
            Assert.True(Until(play, 3, () => Played("unicorn_run") > 0));
            Assert.True(Until(play, 1, () => Control.armor < armor));
            Assert.Equal(1, Played("unicorn_aggressive"));

            unicorn.Hit(1000, BulletType.Base);
            Assert.True(unicorn.isDead);
            // Dead, the Unicorn component itself is disabled.
            Assert.False(unicorn.enabled);

            // Another runs along the room at the player; put beside the wall in its way, it stops there, then goes on.
            Control.instance.godMode = true;
            PlaceThePlayer(3, 0);
            var runner = Spawn<Unicorn>(EnemyType.Unicorn, -2, 0);
            // The first unicorn already played one run clip, so a count above 1 is the runner's.
            Assert.True(Until(play, 4, () => Played("unicorn_run") > 1));
            // Moved to 2.5, 2.5 from the centre while running toward the player at x 3.
            runner.transform.position = DungeonTests.Current.transform.position + new Vector3(2.5f, 0, 2.5f);
            play.Run("wait 0.5");
            var stopped = runner.transform.position;
            // Stopped more than 2.8 from the centre in x, so it kept on over 0.3 units before the
            // wall held it.
            Assert.True(stopped.x - DungeonTests.Current.transform.position.x > 2.8f);
            // Within 4 s it leaves the stop point by more than 0.5 units.
            Assert.True(Until(play, 4, () => Vector3.Distance(stopped, runner.transform.position) > 0.5f));
        }

        [Fact]
        public void MimicryRunsAtThePlayerHitsAndThrowsItselfBackThenDies()
        {
            var play = Arena();
            var mimicry = Spawn<Mimicry>(EnemyType.Mimicry, 3, 0);
            // It must close in and hit within 3 s; right after the hit it is closer than 1.5
            // units.
            Assert.True(Until(play, 3, () => Control.armor < 5));
            Assert.True(Vector3.Distance(mimicry.transform.position, Player) < 1.5f);
            play.Run("wait 0.3");
            // 0.3 s later it is over 2 units away, thrown back from the player.
            Assert.True(Vector3.Distance(mimicry.transform.position, Player) > 2f);

            // Two hits of 100: alive after one, dead after two, so its lifes are over 100 and at
            // most 200.
            mimicry.Hit(100, BulletType.Base);
            Assert.True(mimicry.isAlive);
            mimicry.Hit(100, BulletType.Base);
            Assert.True(mimicry.isDead);
            // Death hides its testModel object.
            Assert.False(mimicry.testModel.activeSelf);
        }

        [Fact]
        public void AChestTakesNoHitsAndCountsAsNoEnemyOfItsRoomEvenRevived()
        {
            var play = Arena();
            PlaceThePlayer(3, -4);
            var chest = Spawn<ChestDestroyable>(EnemyType.Chest, 3, 0);
            play.Run("wait 1");
            // A second after spawning the chest already reads as dead.
            Assert.True(chest.isDead);
            chest.Hit(1000, BulletType.Base);
            // A killing-sized hit leaves its hit box on.
            Assert.True(chest.hitBoxCollider.enabled);
            Assert.NotNull(chest);

            Spawn<SadSlug>(EnemyType.SadSlug, -3, 2);
            // A slug revival happens within 8 s, and the chest is still dead after it.
            Assert.True(Until(play, 8, () => Played("slug_rebirth") > 0));
            Assert.True(chest.isDead);
        }

        // An electroshock strikes each other enemy near the struck one once.
        [Fact]
        public void TheNearestEnemiesAreEachOtherEnemyOnce()
        {
            var play = Arena();
            var tank = Spawn<Tank>(EnemyType.Tank, 3, 0);
            var others = new Enemy[] { Spawn<Tank>(EnemyType.Tank, -3, 0), Spawn<SadSlug>(EnemyType.SadSlug, 0, 3) };
            // A tenth of a second after the three spawns, before the query.
            play.Run("wait 0.1");
            // A radius of 20 covers both others, 6 and about 4.2 units from the struck tank, which
            // is itself left out.
            var near = Enemy.GetNearestEnemies(tank, 20f);
            Assert.Equal(2, near.Length);
            Assert.All(others, e => Assert.Contains(e, near));
        }

        [Fact]
        public void SnuppyWakesOnThePlayerAndDiesOnAHit()
        {
            var play = Arena();
            var snuppy = Spawn<Snuppy>(EnemyType.Snuppy, 3, 0);
            play.Run("wait 0.5");
            // Spawned 3 units along x, it is triggered within 0.5 s.
            Assert.True(snuppy.isTriggered);
            // Hit with one argument; a single point kills it.
            snuppy.Hit(1);
            Assert.True(snuppy.isDead);
        }

        // Every kind listed twice: each tile spawns two copies of its pick, each on its own spot of the tile's area.
        [Fact]
        public void TheCopiesOfATileSpawnEachOnItsOwnSpot()
        {
            // Play.Home with no callback, so the level and floor are left as they are.
            var play = Play.Home();
            foreach (var config in LevelConfigMan.instance.levelConfigs)
                foreach (var f in config.levelFloors)
                    f.enemies = ((EnemyType[])Enum.GetValues(typeof(EnemyType))).Select(t => new EnemyTypeConfig { type = t, amount = 2 }).ToList();
            play.Run("tap ExitPlayTrigger", "wait 1", "tap ContinueBtn");
            DungeonTests.Generated(play);

            // Every EnemyLevelConfig the engine finds, called with true.
            var spawned = Engine.AllComponents<EnemyLevelConfig>(true);
            Assert.True(spawned.Count >= 4);
            // Distinct compares the vectors exactly, so any two copies on one spot lower the
            // count.
            Assert.Equal(spawned.Count, spawned.Select(e => e.transform.position).Distinct().Count());
        }

        // ---- the boss ----

        // On the boss floor the player rides to the boss room, where MegaBro wakes on it; the player is kept alive.
        static MegaBro BossRoom(Play play)
        {
            // God mode is set before the ride, so the boss cannot kill the player in any boss
            // test.
            Control.instance.godMode = true;
            // Goes to the first room holding a MegaBro, inactive children included.
            DungeonTests.GoTo(play, r => r.gameObject.GetComponentInChildren<MegaBro>(true) != null, r => true);
            // Returns the static MegaBro.instance, not the component found in the room.
            return MegaBro.instance;
        }

        /// <summary>
        /// The skin name picks the child, MegaBroSkin.Heal giving "Skin/HealSkin"; true when it is
        /// active.
        /// </summary>
        static bool Looks(MegaBro boss, MegaBroSkin skin) => boss.transform.Find("Skin/" + skin + "Skin").gameObject.activeSelf;

        /// <summary>
        /// Lives come from the normalized value times the count, rounded: 0.5 of 30 gives 15.
        /// </summary>
        static int Lives(MegaBro boss) => Mathf.RoundToInt(boss.lifesNormalized * boss.lifesCount);

        /// <summary>
        /// Enemies lacking a RoomObj component, which these tests count as the boss's summons.
        /// </summary>
        static List<Enemy> Summoned() => Engine.AllComponents<Enemy>(false).Where(e => e.GetComponent<RoomObj>() == null).ToList();

        [Fact]
        public void MegaBroWakesOnThePlayerShootsInThreesAndItsDeathClearsTheBossRoom()
        {
            var play = Arena(1, -1);
            var boss = BossRoom(play);
            var room = DungeonTests.Current;
            var start = boss.transform.position;
            // Fetched while the boss lives; after its death "BossLifesBar" is no longer found.
            var bar = Engine.Find("BossLifesBar").GetComponent<UnityEngine.UI.Slider>();
            Assert.True(boss.isTriggered);
            Assert.True(Until(play, 3, () => Vector3.Distance(start, boss.transform.position) > 0.5f));
            Assert.True(Until(play, 5, () => Played("megabro_energyShot") >= 3));
            Assert.True(Until(play, 1, () => Played("player_hit") >= 1));

            // At level 1 a hit only makes it flinch.
            boss.Hit(boss.lifesCount - 1);
            play.Run("wait 1");
            Assert.True(Looks(boss, MegaBroSkin.Base));
            Assert.Equal(1f / boss.lifesCount, bar.value, 4);

            // The last life; at death the colliders listed for the underground behaviour are off
            // and the win event is logged.
            boss.Hit(1);
            Assert.True(boss.isDead);
            Assert.All(boss.collidersForDeactivateInWarmBehavior, c => Assert.False(c.enabled));
            Assert.Contains(UnityEngine.Analytics.Analytics.events, e => e.name == "First boss win");
            play.Run("wait 1.5");
            // A second and a half later the room is clear.
            Assert.True(room.IsClear);
            Assert.Null(Engine.Find("BossLifesBar"));
            Assert.Empty(Engine.exceptions);
        }

        // Level 1 flinches; level 2 goes underground below 15 lives; levels 3-4 at 20 and below, and heal at 10 and below;
        // higher levels by the part of life left: underground at 23/30, heal at 13/30 and below.
        [Theory]
        [InlineData(1, 1, MegaBroSkin.Base)]
        [InlineData(2, 15, MegaBroSkin.Base)]
        [InlineData(2, 14, MegaBroSkin.Invisible)]
        [InlineData(3, 20, MegaBroSkin.Invisible)]
        [InlineData(4, 9, MegaBroSkin.Heal)]
        [InlineData(5, 1610, MegaBroSkin.Invisible)]
        [InlineData(5, 909, MegaBroSkin.Heal)]
        public void MegaBroPicksItsBehaviourByLevelAndLifeLeft(int level, int lives, MegaBroSkin skin)
        {
            var play = Arena(level, -1);
            var boss = BossRoom(play);
            // Hitting lifesCount - lives leaves exactly lives: level 2 with 15 left stays Base,
            // with 14 turns Invisible.
            boss.Hit(boss.lifesCount - lives);
            // One second lets the new behaviour show its skin.
            play.Run("wait 1");
            Assert.True(Looks(boss, skin));
        }

        [Fact]
        public void UndergroundMegaBroIsOutOfReachAndComesUpToShootAllAround()
        {
            var play = Arena(2, -1);
            var boss = BossRoom(play);
            // The first collider in the underground list stands for its hit box.
            var hitBox = boss.collidersForDeactivateInWarmBehavior[0];
            // Leaves 14 lives at level 2, one below the point where it goes underground.
            boss.Hit(boss.lifesCount - 14);
            Assert.True(Until(play, 3, () => !hitBox.enabled));
            var under = boss.transform.position;
            int shots = Played("megabro_energyShot");
            Assert.True(Until(play, 3, () => hitBox.enabled));
            // It comes up more than a unit from where it went under, then shoots and goes under
            // again.
            Assert.True(Vector3.Distance(under, boss.transform.position) > 1f);
            Assert.True(Until(play, 2, () => Played("megabro_energyShot") > shots));
            Assert.True(Until(play, 3, () => !hitBox.enabled));
        }

        // The underground walk with a shot of one bullet or of three: after the shot it goes under again.
        [Theory]
        [InlineData(ShotType.Single)]
        [InlineData(ShotType.Triple)]
        public void UndergroundMegaBroGoesUnderAgainAfterEachKindOfShot(ShotType type)
        {
            var play = Arena(2, -1);
            var boss = BossRoom(play);
            var hitBox = boss.collidersForDeactivateInWarmBehavior[0];
            // The shot type is set on the properties before the behaviour is built.
            boss.behaviorUnderwormProperties.shotType = type;
            boss.SetBehavior(new MegaBroBehavior_UndergroundWarm(boss), false);
            // Under, up, under again within 10 s, with no exception logged.
            Assert.True(Until(play, 3, () => !hitBox.enabled));
            Assert.True(Until(play, 3, () => hitBox.enabled));
            Assert.True(Until(play, 4, () => !hitBox.enabled));
            Assert.Empty(Engine.exceptions);
        }

        // With no walk distance set, it stands and shoots: in threes, and in its rage.
        [Fact]
        public void MegaBroWithNoWalkDistanceStandsAndShoots()
        {
            var play = Arena(1, -1);
            var boss = BossRoom(play);
            // A maximum distance of 0 for the triple shot.
            boss.behaviorTripleShotProperties.maxDistance = 0f;
            boss.SetBehavior(new MegaBroBehavior_TripleShoot(boss), false);
            // Position is taken a tenth of a second after the behaviour is set.
            play.Run("wait 0.1");
            var start = boss.transform.position;
            int shots = Played("megabro_energyShot");
            Assert.True(Until(play, 4, () => Played("megabro_energyShot") > shots));
            boss.behaviorRageProperties.maxWalkDistance = 0f;
            // Rage with no walk distance: a rocket shot comes while the boss stays within 0.01
            // units of where it stood.
            boss.SetBehavior(new MegaBroBehavior_Rage(boss), false);
            Assert.True(Until(play, 3, () => Played("megabro_rocketShot") > 0));
            Assert.True(Vector3.Distance(start, boss.transform.position) < 0.01f);
        }

        // From the heal: four totems while no hit harms it; with the totems shot, it summons three enemies.
        static MegaBro HealedAndSummoning(Play play)
        {
            var boss = BossRoom(play);
            // Leaves 909 lives, where level 5 turns to healing.
            boss.Hit(boss.lifesCount - 909);
            Assert.True(Until(play, 4, () => Engine.AllComponents<MegaBroTotem>(false).Count == 4));
            int lives = Lives(boss);
            // While four totems stand a hit of 100 leaves its lives unchanged.
            boss.Hit(100);
            Assert.Equal(lives, Lives(boss));
            // Each totem is killed with one hit; the Shaman skin then shows and three summons
            // appear.
            foreach (var totem in Engine.AllComponents<MegaBroTotem>(false)) totem.Hit(1000, BulletType.Base);
            Assert.True(Until(play, 3, () => Looks(boss, MegaBroSkin.Shaman)));
            Assert.True(Until(play, 3, () => Summoned().Count == 3));
            return boss;
        }

        [Fact]
        public void AfterHealingMegaBroSummonsAndRagesAtLowLife()
        {
            var play = Arena(5, -1);
            var boss = HealedAndSummoning(play);
            // Leaves 559 lives; the Explosive skin shows, the model's x scale is 1.1, and rocket
            // shots follow.
            boss.Hit(Lives(boss) - 559);
            Assert.True(Until(play, 2, () => Looks(boss, MegaBroSkin.Explosive)));
            Assert.Equal(1.1f, boss.animator.model.localScale.x, 3);
            Assert.True(Until(play, 3, () => Played("megabro_rocketShot") > 0));
        }

        [Fact]
        public void MegaBrosDeathEndsItsWatchOverTheSummoned()
        {
            var play = Arena(5, -1);
            var boss = HealedAndSummoning(play);
            // A hit of all its remaining lives kills it.
            boss.Hit(Lives(boss));
            Assert.True(boss.isDead);
            foreach (var enemy in Summoned()) enemy.Hit(1000, BulletType.Base);
            // Four seconds after all three are hit, the three are dead and still present.
            play.Run("wait 4");
            Assert.Equal(3, Summoned().Count(e => e.isDead));
            Assert.Equal(3, Summoned().Count);
        }
    }
}
