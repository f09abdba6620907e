/*
 * Plays the dungeon's combat through the host's Play driver, in runs whose rooms spawn only
 * turrets. Shared helpers walk the player to a turret room, stand it beside a turret, shoot, kill
 * and collect bullets and drops. Tests cover bullet flight, abilities and damage, kill rewards,
 * boosters, hits, defeat and the last chance. Run patches every level config and, on each load of
 * the game scene, the enemy spawner tiles of every room; it then starts the run from home. Fight
 * adds the walk to the nearest turret room. Movement and shots go through Play.Run commands such
 * as axis, press, tap, key and wait, and the current room is read from DungeonTests.
 */
using System;
using System.Collections.Generic;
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
        // A run whose rooms hold turrets (they stand still): the floors list them and the rooms' enemy tile spawns only
        // them. The player stands in the main room.
        static Play Run(Action prefs = null, Action home = null)
        {
            // prefs is passed to Play.Home, where tests use it to set PlayerPrefs; home runs once
            // the home scene is up, for changes to loaded assets such as bullet prefabs.
            var play = Play.Home(prefs);
            home?.Invoke();
            // Each floor of each level config is given one turret as its only enemy entry.
            foreach (var config in LevelConfigMan.instance.levelConfigs)
                foreach (var f in config.levelFloors) f.enemies = new List<EnemyTypeConfig> { new EnemyTypeConfig { type = EnemyType.Turret, amount = 1 } };
            // The handler stays subscribed after the run starts and acts only on loads of the
            // scene named game, rewriting every small, medium and big room instance.
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                if (scene.name != "game") return;
                var generator = LevelGenerator.inst;
                foreach (var room in generator.smallRoomsInsts.Concat(generator.mediumRoomsInsts).Concat(generator.bigRoomsInsts))
                {
                    // CompressBounds shrinks cellBounds to the cells that hold tiles, so the loop
                    // visits only those cells.
                    room.tilemap.CompressBounds();
                    foreach (var cell in room.tilemap.cellBounds.allPositionsWithin)
                        if (room.tilemap.GetTile(cell) is SpawnerTile tile && tile.labObjsToSpawn[0].type == RoomObjType.enemy)
                            tile.labObjsToSpawn = new[] { Assets.enemies[EnemyType.Turret] };
                }
            };
            // The run is started from home with a second's wait between the trigger and
            // ContinueBtn, and DungeonTests.Generated is handed the play before it is returned.
            play.Run("tap ExitPlayTrigger", "wait 1", "tap ContinueBtn");
            DungeonTests.Generated(play);
            return play;
        }

        static Play Fight(Action prefs = null, Action home = null)
        {
            var play = Run(prefs, home);
            GoToTurrets(play);
            return play;
        }

        // Goes to the nearest room with turrets through rooms without.
        static void GoToTurrets(Play play)
        {
            // The test counts inactive turrets too (true), so a room whose enemies are not yet
            // active still qualifies.
            Func<Room, bool> turrets = r => r.GetComponentsInChildren<Turret>(true).Length > 0;
            // GoTo is given the target test and a test for the rooms it may pass through, so the
            // walk crosses no other turret room on the way.
            DungeonTests.GoTo(play, turrets, r => !turrets(r));
        }

        static Room Current => DungeonTests.Current;

        /// <summary>
        /// Taken as the room's centre by StandBy: the room position shifted half a unit on x and z,
        /// for example (10,0,20) gives (9.5,0,19.5).
        /// </summary>
        static Vector3 Middle => Current.transform.position - new Vector3(0.5f, 0, 0.5f);

        /// <summary>
        /// Only living turrets of the current room; killed ones can still be found as components
        /// under it.
        /// </summary>
        static Turret[] Turrets() => Current.GetComponentsInChildren<Turret>().Where(t => t.isAlive).ToArray();

        // Stands the player a few steps from the turret where it is the nearest enemy in sight; the auto-aim zone sees it
        // come in.
        static void StandBy(Play play, Turret turret, float distance = 2.5f)
        {
            // Positions of the other living turrets, used to pick the spot farthest from them.
            var others = Turrets().Where(t => t != turret).Select(t => t.transform.position).ToArray();
            // Half-extent of the allowed area: half the template size less 2 on x and z, for
            // example a 16 by 16 template allows 6 either way of Middle.
            var room = Current.TemplateSize / 2 - new Vector3(2, 0, 2);
            var at = turret.transform.position;
            // Candidates are the eight directions at the given distance from the turret. A spot is
            // kept only if it is inside that area, has no wall within 0.6 of a point half a metre
            // up, and has no wall on the ray to the turret.
            var spot = Directions.EightDirections.Select(d => at + d.normalized * distance)
                .Where(p => Mathf.Abs(p.x - Middle.x) < room.x && Mathf.Abs(p.z - Middle.z) < room.z)
                .Where(p => Physics.OverlapSphere(p + Vector3.up * 0.5f, 0.6f, Wall.maskValue).Length == 0 && !Physics.Raycast(p + Vector3.up * 0.5f, at - p, distance, Wall.maskValue))
                .OrderByDescending(p => others.Select(o => Vector3.Distance(o, p)).DefaultIfEmpty(99f).Min()).First();
            var player = Control.instance.transform;
            // Lifting the player out of every trigger for a frame before setting it down makes the
            // auto-aim zone see a fresh entry at the new spot.
            player.position += Vector3.up * 100;
            play.Run("wait 0.05");
            player.position = spot;
            play.Run("wait 0.05");
        }

        // Shoots the turret until it is dead, picking the bullets up when both are out.
        static void Kill(Play play, Turret turret)
        {
            // At most six shots. Before each one, the bullets are collected when both are out and
            // the player is stood by again, then 0.3 s passes for the hit; the assert fails if the
            // turret still lives.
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

        // Walks to what lies on the floor (ammo, rewards, boosters) until it is picked up or the tries run out.
        static void PickUpDrops(Play play)
        {
            // At most 60 steps of 0.1 s, about 6 s of walking; the drop list is rebuilt each step,
            // so picked-up drops fall out of it.
            for (int i = 0; i < 60; i++)
            {
                var drops = Engine.AllComponents<CollectableObject>(false).Select(c => c.transform)
                    .Concat(Engine.AllComponents<KillRewardPickUp>(false).Select(r => r.transform))
                    .Concat(Engine.AllComponents<TalteLix.Booster>(false).Select(b => b.transform)).ToList();
                if (drops.Count == 0) break;
                // Heads for the nearest drop on the flat: for example, a drop 3 to the right and 4
                // ahead gives "axis 0.6 0.8".
                var to = drops.OrderBy(d => Vector3.Distance(d.position, Control.instance.transform.position)).First().position - Control.instance.transform.position;
                to.y = 0;
                play.Run("axis " + to.normalized.x + " " + to.normalized.z, "wait 0.1");
            }
            // The stick is released and half a second passes before the caller checks what was
            // picked up.
            play.Run("axis 0 0", "wait 0.5");
        }

        // Makes the turret drop these kill rewards (by their pickup's type, or the booster), every time, and the others
        // (which a bullet flying on may kill) nothing.
        static void Drops(Turret turret, params KillRewardType?[] types)
        {
            // Turrets() includes this turret too, so its own table has to be set after this loop
            // empties them all.
            foreach (var other in Turrets()) other.GetComponent<KillReward>().killProps = new KillRewartProperties[0];
            // A reward's kind is null when its prefab holds a Booster anywhere beneath it, and
            // otherwise its KillRewardPickUp type, so passing null selects the booster; each
            // chosen reward gets chance 100.
            turret.GetComponent<KillReward>().killProps = Assets.KillRewards()
                .Where(k => types.Contains(k.pref.GetComponentInChildren<TalteLix.Booster>(true) != null ? null : k.pref.GetComponent<KillRewardPickUp>().type))
                .Select(k => new KillRewartProperties { pref = k.pref, chance = 100 }).ToArray();
        }

        /// <summary>
        /// Single throws unless exactly one bullet is in flight, so a test cannot read the wrong
        /// bullet.
        /// </summary>
        static Quasatec.Bullet Flying() => Engine.AllComponents<Quasatec.Bullet>(false).Single(b => b.isShooting);

        // Walks to each bullet lying on the floor until its magnet pulls it back, as a player picks the bullets up.
        internal static void CollectBullets(Play play)
        {
            // Runs until two bullets are available, or for 100 steps (10 s). With no bullet on the
            // floor, the way is zero and so is its normalized value, so the player stands still.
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
            // Only the flat way counts; the stick is held while A is pressed and released in the
            // same Run.
            var to = target.transform.position - Control.instance.transform.position;
            to.y = 0;
            to = to.normalized;
            play.Run("axis " + to.x + " " + to.z, "press A", "axis 0 0");
        }


        [Fact]
        public void TheShotButtonFiresAFreeBulletAlongTheStickOrAtTheNearestEnemyAndClicksWhenNoneIsFree()
        {
            var play = Run();
            // The aim zone is the scene's; a second barrel destroys itself and leaves the first one shooting.
            Assert.Same(Control.instance.gun.aim, AutoAimZone.instance);
            new GameObject("DoubleBarrel").AddComponent<DoubleBarrel>();
            // The short wait lets the new DoubleBarrel start before the shot; with the stick at
            // (0,1), the bullet must fly along +z.
            play.Run("wait 0.05", "axis 0 1", "press A", "axis 0 0");
            Assert.True(Vector3.Distance(new Vector3(0, 0, 1), Flying().transform.forward) < 0.01f);
            // The last sound other than ricochet is checked, since the bullet may already have
            // bounced.
            Assert.Equal("shot", AudioSource.played.Last(c => c != "ricochet"));
            // Both bullets are needed again for the turret part.
            CollectBullets(play);

            GoToTurrets(play);
            Control.instance.godMode = true;
            var turret = Turrets()[0];
            StandBy(play, turret);
            // With the stick at rest, the shot goes to the nearest turret; the flat angle may be
            // off by up to 5 degrees.
            play.Run("axis 0 0", "press A");
            var nearest = Turrets().OrderBy(t => Vector3.Distance(t.transform.position, Control.instance.transform.position)).First();
            var toTurret = nearest.transform.position - Flying().transform.position;
            Assert.True(Vector3.Angle(Flying().transform.forward, new Vector3(toTurret.x, 0, toTurret.z)) < 5f);
            // The second shot spends the second bullet with no dry click; the third press finds
            // none and plays dry_shot.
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
            // Shot along +x: half a second later it has bounced off a wall and flies along -x.
            play.Run("axis 1 0", "press A", "axis 0 0");
            var bullet = Flying();
            var start = bullet.transform.position;
            play.Run("wait 0.5");
            Assert.True(bullet.transform.forward.x < -0.99f);
            Assert.Contains("ricochet", AudioSource.played);
            play.Run("wait 0.5");
            // A second after the shot it has flown its range and stopped more than 2 units back
            // past its start.
            Assert.False(bullet.isShooting);
            Assert.True(bullet.transform.position.x < start.x - 2f);

            CollectBullets(play);
            GoToTurrets(play);
            Control.instance.godMode = true;
            var room = Current;
            var all = Turrets();
            StandBy(play, all[0]);
            Shoot(play);
            play.Run("wait 0.3");
            // One hit's damage for this bullet and its ammo; a hurt turret must have lost a whole
            // multiple of it, for example 126 or 252 for damage 126.
            int damage = DamageFactory.GetDamageClass(bullet).GetDamage(bullet.GetAmmo());
            // A bullet flies on through what it hits, so a ricochet may bring it back for a second hit.
            Assert.Contains(all, t => t.GetCurrentLifes() < t.GetFullLifes() && (t.GetFullLifes() - t.GetCurrentLifes()) % damage == 0);
            Assert.False(room.IsClear);
            foreach (var turret in Turrets()) Kill(play, turret);
            // 1.5 s for the room to register the last death; then no door's entry collider is
            // enabled.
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
            // 1.5 s after a shot along +x, the bullet lies stopped near the floor more than 3
            // units away, and the HUD shows one bullet slot on and one off.
            Assert.InRange(bullet.transform.position.y, 0f, 0.2f);
            Assert.True(Vector3.Distance(bullet.transform.position, Control.instance.transform.position) > 3f);
            Assert.True(bullets[0].activeSelf && !bullets[1].activeSelf);

            var to = bullet.transform.position - Control.instance.transform.position;
            // The player walks along x towards the bullet for 0.3 s, then waits 1.5 s while the
            // bullet flies back, turns inactive and counts as available.
            play.Run("axis " + Math.Sign(to.x) + " 0", "wait 0.3", "axis 0 0", "wait 1.5");
            Assert.False(bullet.gameObject.activeSelf);
            Assert.Equal(2, BulletManager.instance.GetAvailableCount());
            Assert.Contains("bullet_pick", AudioSource.played);
            Assert.True(bullets[1].activeSelf);
        }

        [Fact]
        public void ARankOneFractionShotSplitsIntoFourSmallBulletsThatFlyTheirShortRange()
        {
            var play = Run(() =>
            {
                // Per the test's name, 10 used Fraction ammo is rank one.
                PlayerPrefs.SetString("BULLET_TYPE", "Fraction");
                PlayerPrefs.SetInt("AMMO_BULLET_FRACTION", 10);
                PlayerPrefs.SetInt("AMMO_BULLET_FRACTION_USED", 10);
            });
            play.Run("axis 0 1", "press A", "axis 0 0");
            var main = Flying();
            Assert.IsType<Quasatec.BulletFraction>(main);
            var small = Engine.AllComponents<SmallBullet>(false);
            // Two small bullets are 20 degrees off the main one and two are 40 degrees off, after
            // rounding to whole degrees.
            Assert.Equal(new[] { 20f, 20f, 40f, 40f }, small.Select(b => Mathf.Round(Vector3.Angle(main.transform.forward, b.transform.forward))).OrderBy(a => a));
            Assert.All(small, b => Assert.Equal(main.GetSecondaryDamage(), b.damage));
            // After 0.4 s the small bullets have flown their range and are gone, while the main
            // bullet is still in flight.
            play.Run("wait 0.4");
            Assert.Empty(Engine.AllComponents<SmallBullet>(false));
            Assert.True(main.isShooting);
        }

        [Fact]
        public void ARankTwoElectricHitShocksEveryEnemyAroundWithLightnings()
        {
            var play = Fight(() =>
            {
                // Per the test's name, 20 used Electric ammo is rank two; the home action sets the
                // large shock chance on the electric prefab (index 1) to 100.
                PlayerPrefs.SetString("BULLET_TYPE", "Electric");
                PlayerPrefs.SetInt("AMMO_BULLET_ELECTRIC", 20);
                PlayerPrefs.SetInt("AMMO_BULLET_ELECTRIC_USED", 20);
            }, () => Assets.Bullets()[1].GetComponent<Quasatec.BulletElectric>().electricProperties.chanceToElectrochokLarge = 100);
            Control.instance.godMode = true;
            var all = Turrets();
            Assert.True(all.Length >= 2);
            StandBy(play, all[0]);
            Shoot(play);
            // Looked at as the shock kills: the lightnings last a moment.
            for (int i = 0; i < 15 && Turrets().Length > 0; i++) play.Run("wait 0.02");
            Assert.Empty(Turrets());
            // At least one non-manual lightning bolt ends on one of the room's turrets.
            Assert.Contains(Engine.AllComponents<DigitalRuby.LightningBolt.LightningBoltScript>(false), l => !l.ManualMode && all.Any(t => t.gameObject == l.EndObject));
        }

        // Each enemy in turn is hit with the others around it: the bullet turns to the nearest of the others.
        [Fact]
        public void RedirectToEnemyTurnsTheBulletToTheNearestOtherEnemy()
        {
            var play = Fight();
            var all = Turrets();
            Assert.True(all.Length >= 2);
            // Turret i is moved to the first turret plus (1.5, 0, 1.5) times i, for example the
            // third to +(3, 0, 3).
            for (int i = 1; i < all.Length; i++) all[i].transform.position = all[0].transform.position + new Vector3(1.5f, 0, 1.5f) * i;
            // Any bullet, inactive ones included, serves as the owner; Play is called directly
            // with no shot fired.
            var bullet = Engine.AllComponents<Quasatec.Bullet>(true).First();
            var ability = new BulletAbility_RedirectToEnemy(bullet);
            foreach (var hit in all)
            {
                // Half a unit towards -z of the hit turret: this breaks the tie between two
                // neighbours equally spaced from it, and the expected target is worked out from
                // this same spot.
                bullet.transform.position = hit.transform.position + Vector3.back * 0.5f;
                ability.Play(hit);
                var next = all.Where(t => t != hit).OrderBy(t => Vector3.Distance(t.transform.position, bullet.transform.position)).First();
                var to = next.transform.position - bullet.transform.position;
                var way = bullet.transform.forward;
                // Only the flat direction is compared, within 1 degree.
                Assert.True(Vector3.Angle(new Vector3(way.x, 0, way.z), new Vector3(to.x, 0, to.z)) < 1f);
            }
        }

        // An exploding small bullet (the old explosive bullet's) explodes on the first trigger it enters and is gone.
        [Fact]
        public void AnExplodingSmallBulletExplodesOnceAndIsGone()
        {
            var play = Run();
            // A copy of the fraction bullet's small-bullet prefab is made explosive with a plain
            // object as its effect, given 50 range and shot forward from half a metre above the
            // player.
            var small = UnityEngine.Object.Instantiate(Assets.Bullets().OfType<Quasatec.BulletFraction>().Single().propertiesFraction.smallBulletPref);
            small.explode = true;
            small.explosionFX = new GameObject("Explosion");
            small.SetDistance(50f);
            small.Shot(Vector3.forward, Control.instance.transform.position + Vector3.up * 0.5f, BulletType.Fraction);
            play.Run("wait 1");
            // A destroyed Unity object compares equal to null, so the small bullet is gone.
            Assert.True(small == null);
            // Exactly one copy of the effect means it exploded once.
            Assert.Single(Engine.AllComponents<Transform>(false), t => t.name == "Explosion(Clone)");
        }

        [Fact]
        public void EachBulletTypeMakesTheAbilitiesItsRanksPlayAndFractionsNeedAFractionBullet()
        {
            var play = Play.Home();
            // For each bullet type, the classes the factory makes for its first and second
            // ability.
            var made = Assets.Bullets().ToDictionary(b => b.type, b => new[] { b.abilityFirst, b.abilitySecond }.Select(a => BulletAbilityFactory.GetAbilityClass(b, a).GetType()).ToArray());
            Assert.Equal(new[] { typeof(BulletAbility_RedirectToEnemy), typeof(BulletAbility_RedirectToPlayer) }, made[BulletType.Base]);
            Assert.Equal(new[] { typeof(BulletAbility_LightningFromTheSky), typeof(BulletAbility_ElectroshokLarge) }, made[BulletType.Electric]);
            Assert.Equal(new[] { typeof(BulletAbility_FractionX5_SmallDistance), typeof(BulletAbility_FractionX5_LargeDistance) }, made[BulletType.Fraction]);
            Assert.Equal(new[] { typeof(BulletAbility_PushEnemy), typeof(BulletAbility_CritX5) }, made[BulletType.Carbon]);
            // xUnit's Assert.Throws checks the exact type, so asking the base bullet for a
            // fraction ability must throw Exception itself.
            Assert.Throws<Exception>(() => BulletAbilityFactory.GetAbilityClass(Assets.Bullets()[0], BulletAbilityType.Fraction_x5_LargeDistance));
        }

        [Fact]
        public void DamageGrowsWithTheUsedAmmoAndTheRankByBulletType()
        {
            var play = Play.Home(() =>
            {
                // Each type has 20 ammo, with 10, 20, 10 and 0 used.
                foreach (var (key, used) in new[] { ("BASE", 10), ("ELECTRIC", 20), ("FRACTION", 10), ("CARBON", 0) })
                {
                    PlayerPrefs.SetInt("AMMO_BULLET_" + key, 20);
                    PlayerPrefs.SetInt("AMMO_BULLET_" + key + "_USED", used);
                }
            });
            var bullets = Assets.Bullets().ToDictionary(b => b.type);
            // Expected values: Base 100 + 25 + 1 = 126, Electric 100 + 75 + 40 = 215, Fraction 100
            // + 25 + 20 = 145, and Carbon, with none used, 150.
            Assert.Equal(100 + 5 * 5 + 1, bullets[BulletType.Base].GetDamage());
            Assert.Equal(100 + 5 * 15 + 20 * 2, bullets[BulletType.Electric].GetDamage());
            Assert.Equal(100 + 5 * 5 + 20 * 1, bullets[BulletType.Fraction].GetDamage());
            Assert.Equal(72, bullets[BulletType.Fraction].GetSecondaryDamage());
            Assert.Equal(150, bullets[BulletType.Carbon].GetDamage());
        }

        [Fact]
        public void AKilledEnemyDropsAmmoAndRewardsThatTheMagnetBringsIntoTheRun()
        {
            var play = Fight();
            // Every ammo chance gets base 100 and is reset, so the kill's ammo drop is expected.
            foreach (var setting in CollectableAmmoManager.instance.propertiesTemplate.settingsProperties)
                foreach (var chance in setting.bulletChances)
                {
                    chance.baseChance = 100;
                    chance.Reset();
                }
            // From 5 lives and 5 armor, a hit of 6 takes all armor and one life, leaving (4, 0);
            // the Life and Armor rewards then make it (5, 1).
            Control.ResetLifes();
            Control.instance.Hit(6);
            Control.instance.godMode = true;
            // Single throws unless exactly one turret has the ammo spawner on death.
            var turret = Turrets().Single(t => t.GetComponent<CollectableAmmoSpawnerOnDeath>() != null);
            Drops(turret, KillRewardType.KMF, KillRewardType.NK, KillRewardType.Life, KillRewardType.Armor, KillRewardType.ClothesSkin);

            Kill(play, turret);
            PickUpDrops(play);
            // One or two of the special ammo types reach the run; the run's coins are between 3
            // and 6, with one secondary coin.
            Assert.InRange(new[] { BulletType.Electric, BulletType.Fraction, BulletType.Carbon }.Sum(BulletManager.instance.GetAmmoSessionCount), 1, 2);
            Assert.InRange(ZenroTia.Bank.mainCurrencySession, 3, 6);
            Assert.Equal(1, ZenroTia.Bank.secondaryCurrencySession);
            Assert.Equal((5, 1), (Control.lifes, Control.armor));
            // The clothes reward leaves at least one skin rented.
            Assert.Contains((CharacterSkinType[])Enum.GetValues(typeof(CharacterSkinType)), SkinRentManager.instance.IsRented);
            Assert.Empty(Engine.exceptions);
        }

        // The NK outfit's chance reads the type of every reward the enemy may drop, the booster's too.
        [Fact]
        public void WearingTheNkOutfitAKillEndsItsDeath()
        {
            // Owning and wearing CARL turns the NK outfit booster on.
            var play = Fight(() => { PlayerPrefs.SetInt("SHOP_PRODUCT_Clothes_CARL", 1); PlayerPrefs.SetString("CHARACTER_SKIN", "CARL"); });
            Assert.True(BoosterManager.clothes_nkBooster);
            Control.instance.godMode = true;
            Kill(play, Turrets()[0]);
            Assert.Contains("turret_death", AudioSource.played);
            Assert.Empty(Engine.exceptions);
        }

        // The bullet outfit raises a bullet reward's chance as the NK outfit raises NK's.
        [Fact]
        public void WearingTheBulletOutfitABulletRewardDropsMoreOften()
        {
            // Owning and wearing Beatrix turns the bullet outfit booster on.
            var play = Play.Home(() => { PlayerPrefs.SetInt("SHOP_PRODUCT_Clothes_Beatrix", 1); PlayerPrefs.SetString("CHARACTER_SKIN", "Beatrix"); });
            Assert.True(BoosterManager.clothes_bulletBooster);
            var pref = new GameObject("Reward_Bullet");
            pref.SetActive(false);
            pref.AddComponent<KillRewardPickUp>().type = KillRewardType.Bullet;
            // DoSpawn is private, so it is reached by reflection; it is expected to return true
            // for a bullet reward at chance 99.9.
            var doSpawn = typeof(KillReward).GetMethod("DoSpawn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Assert.True((bool)doSpawn.Invoke(new GameObject("KillReward").AddComponent<KillReward>(), new object[] { new KillRewartProperties { pref = pref, chance = 99.9f } }));
        }

        [Fact]
        public void EnteringARoomNotClearedRaisesEachAmmoChanceByItsStep()
        {
            var play = Run();
            var chances = CollectableAmmoManager.instance.propertiesTemplate.settingsProperties.SelectMany(s => s.bulletChances).ToArray();
            var before = chances.Select(c => c.currentChance).ToArray();
            int entered = 0;
            // Counts the entered rooms that were not clear; for example, a step of 2.5 and three
            // such entries must add 7.5.
            Room.OnRoomEntered += (room, clear) => { if (!clear) entered++; };
            GoToTurrets(play);
            // Chances that did not move are left out; each one that did must have risen by exactly
            // its step times the entries, to three decimals.
            var rise = chances.Select((c, i) => (step: c.step * entered, rise: c.currentChance - before[i])).Where(r => r.rise != 0).ToArray();
            Assert.NotEmpty(rise);
            Assert.All(rise, r => Assert.Equal(r.step, r.rise, 3));
        }

        [Fact]
        public void ABoosterPickupRaisesItsBoostForGoodAndThePlayerRunsFaster()
        {
            // Lives, armor and magnet are at their most: the booster can only be speed.
            var play = Fight(() =>
            {
                PlayerPrefs.SetInt("AVAILABLE_LIFES", 10);
                PlayerPrefs.SetInt("AVAILABLE_ARMOR", 10);
                PlayerPrefs.SetFloat("MAGNET_RANGE", 2f);
            });
            Control.instance.godMode = true;
            var turret = Turrets()[0];
            // null selects the booster reward.
            Drops(turret, new KillRewardType?[] { null });
            Assert.Equal(1f, BoosterManager.speedMultiple);
            // The magnet pulls the booster in as it pulls the other rewards.
            Kill(play, turret);
            PickUpDrops(play);
            Assert.Empty(Engine.AllComponents<TalteLix.Booster>(true));
            // The boost is saved to SPEED as well as applied.
            Assert.Equal(1.25f, BoosterManager.speedMultiple);
            Assert.Equal(1.25f, PlayerPrefs.GetFloat("SPEED"));
            // A way with nothing solid in it for the next metre.
            var open = Directions.EightDirections.Select(d => d.normalized).First(d => Physics.SphereCastAll(Control.instance.transform.position + Vector3.up * 0.6f, 0.4f, d, 1f, ~LayerMask.GetMask("Player")).All(h => h.collider.isTrigger));
            play.Run("axis " + open.x + " " + open.z, "wait 0.1");
            // After 0.1 s the speed must be between 5 × 1.2 = 6 and 5 × 1.25 = 6.25.
            Assert.InRange(Control.instance.GetComponent<Rigidbody>().velocity.magnitude, 5f * 1.2f, 5f * 1.25f);
        }

        [Fact]
        public void PickupAndWeaponBoostersReachThePlayersLivesAndMagnet()
        {
            var play = Play.Home();
            var magnet = MagnetBulletZone.instance.GetComponent<SphereCollider>();
            // Defaults are 5 lives and a magnet radius of 3; Health raises both the default and
            // current lives to 6, and MagnetRange makes the radius 3.75.
            Assert.Equal((5, 3f), (Control.instance.GetDefaultLifes(), magnet.radius));
            BoosterManager.instance.ApplyBooster(BoosterType.Health);
            BoosterManager.instance.ApplyBooster(BoosterType.MagnetRange);
            Assert.Equal((6, 6), (Control.instance.GetDefaultLifes(), Control.lifes));
            Assert.Equal(3.75f, magnet.radius);

            // A weapon LifeBoost of 1.5 turns 6 lives into 9 and leaves the magnet alone.
            var weapon = new Quasatec.Shop.ShopProduct_Weapons { boosters = new[] { new Quasatec.Shop.WeaponBooster { type = Quasatec.Shop.WeaponBoosterType.LifeBoost, multiplicator = 1.5f } } };
            weapon.ApplyWeaponBoosters();
            Assert.Equal((9, 9), (Control.instance.GetDefaultLifes(), Control.lifes));
            Assert.Equal(3.75f, magnet.radius);
        }

        [Fact]
        public void HitsTakeArmorFirstThenLivesAndTheLastOneKills()
        {
            var play = Run();
            // From 5 lives and 5 armor: a hit of 3 leaves armor 2, a hit of 4 takes those 2 and 2
            // lives, and a final hit of 3 leaves 0 and hides the base object.
            Control.instance.Hit(3);
            Assert.Equal((5, 2), (Control.lifes, Control.armor));
            Control.instance.Hit(4);
            Assert.Equal((3, 0), (Control.lifes, Control.armor));
            Control.instance.Hit(3);
            Assert.Equal(0, Control.lifes);
            Assert.False(Control.instance.tBase.gameObject.activeSelf);
        }

        [Fact]
        public void EnemyBulletsTakeArmorThenLivesUntilDeathThenTheDefeatOffersAVideoThatNeverComes()
        {
            var play = Fight();
            StandBy(play, Turrets()[0]);
            // Waits up to 15 s for the first life lost, when armor must already be gone, and then
            // up to 30 s for death.
            for (int i = 0; i < 300 && Control.lifes == 5; i++) play.Run("wait 0.05");
            Assert.Contains("turret_shot", AudioSource.played);
            Assert.Equal(0, Control.armor);
            for (int i = 0; i < 600 && Control.isAlive; i++) play.Run("wait 0.05");
            Assert.Contains("player_death", AudioSource.played);
            play.Run("wait 1.2");
            Assert.True(Engine.Find("DefeatPopUp(Clone)").GetComponent<DefeatPopUp>().isShown);
            // LastChanceBtn asks for a video that never comes, so the last chance does not start
            // and the other defeat popup appears.
            play.Run("tap LastChanceBtn", "wait 0.5");
            Assert.False(SaveMeSystem.isActive);
            Assert.NotNull(Engine.Find("PopupDefeat(Clone)"));
            Assert.Equal(0, Control.lifes);
        }

        [Fact]
        public void TheDefeatHalvesTheRunsCoinsAndAmmoSavesThemAndGoesHome()
        {
            var play = Run(() => PlayerPrefs.SetInt("MAIN_CURRENCY", 10));
            // With 10 coins saved, the run gains 7 coins and 5 electric ammo; the defeat shows 4
            // and 2, and home then holds 10 + 4 = 14 coins and 2 electric ammo.
            ZenroTia.Bank.instance.AddMainCurrencySession(7);
            BulletManager.instance.AddAmmoSession(BulletType.Electric, 5);
            var electric = Assets.Bullets()[1];
            Control.instance.Hit(10);
            play.Run("wait 1.2", "tap LastChanceBtn", "wait 3");
            Assert.Equal("4", Engine.Find("Money").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Contains(Engine.AllComponents<Quasatec.UI.PopupWin_ItemGizmo>(false), g => g.currentBulletType == BulletType.Electric && g.textValue.text == "2");

            play.Run("tap DefeatHomeBtn", "wait 2");
            Assert.Equal("04 HOME", SceneManager.GetActiveScene().name);
            Assert.Equal(14, ZenroTia.Bank.mainCurrency);
            Assert.Equal(2, electric.GetAmmo().count);
            // Lives and armor are back to 5 each at home.
            Assert.Equal((5, 5), (Control.lifes, Control.armor));
        }

        [Fact]
        public void TheLastChanceTurnsTheGunAndAHitWithItsOneShotRevivesThePlayer()
        {
            var play = Fight();
            var turret = Turrets()[0];
            // A hit of 10 kills at once from 5 lives and 5 armor; 1.2 s later the Q key starts the
            // last chance.
            Control.instance.Hit(10);
            play.Run("wait 1.2");
            StandBy(play, turret);
            // Zeroing the velocity keeps the player where StandBy put it while the arrow turns.
            Control.instance.GetComponent<Rigidbody>().velocity = Vector3.zero;
            play.Run("key Q");
            Assert.True(SaveMeSystem.isActive);
            Assert.True(Engine.Find("Hint").activeInHierarchy);
            Assert.True(Control.instance.tBase.gameObject.activeSelf);
            // The arrow sweeps round: shoot when it points at the turret.
            var to = turret.transform.position - Control.instance.transform.position;
            // Waits up to 5 s, in 0.02 s steps, until the muzzle's right axis is within 4 degrees
            // of the flat way to the turret.
            for (int i = 0; i < 250 && Vector3.Angle(SaveMeSystem.instance.muzzle.right, new Vector3(to.x, 0, to.z)) > 4f; i++) play.Run("wait 0.02");
            Shoot(play);
            // Checked as the hit revives: the turrets go on shooting afterwards.
            for (int i = 0; i < 15 && SaveMeSystem.isActive; i++) play.Run("wait 0.02");
            Assert.False(SaveMeSystem.isActive);
            // The revived player has 2 lives, and the last chance counts as used.
            Assert.Equal(2, Control.lifes);
            Assert.Null(Engine.Find("Hint"));
            Assert.True(SaveMeSystem.alreadyUsed);
        }

        [Fact]
        public void TeleportDashesAlongTheStickAndStopsAtAWall()
        {
            var play = Run();
            // A touch of the stick sets the way; the on-screen pad comes back when the stick rests.
            play.Run("axis 0.1 0.1", "axis 0 0", "wait 5.5");
            var from = Control.instance.transform.position;
            play.Run("tap TeleportBtn", "wait 0.1");
            Assert.True(Control.instance.IsTeleporting());
            play.Run("wait 0.2");
            var dash = Control.instance.transform.position - from;
            // The dash is 3 units, to one decimal place, at 45 degrees: the way of the (0.1, 0.1)
            // touch, even though the stick was released.
            Assert.Equal(3f, dash.magnitude, 1);
            Assert.Equal(45f, Mathf.Atan2(dash.z, dash.x) * Mathf.Rad2Deg, 0);

            // Towards the nearest wall (not a door) the dash ends on this side of it.
            var wall = new[] { Vector3.right, Vector3.left, Vector3.forward, Vector3.back }
                .Select(d => Physics.Raycast(Control.instance.transform.position, d, out var hit, 3f, LayerMask.GetMask("MainWall")) ? hit : (RaycastHit?)null)
                .Where(h => h != null).Select(h => h.Value).OrderBy(h => h.distance).First();
            var way = -wall.normal;
            play.Run("axis " + way.x * 0.1f + " " + way.z * 0.1f, "axis 0 0", "wait 5.5", "tap TeleportBtn", "wait 0.3");
            // A negative dot product means the player is still short of the wall's hit point along
            // the way; the height check shows it did not fall below the floor.
            Assert.True(Vector3.Dot(Control.instance.transform.position - wall.point, way) < 0);
            Assert.True(Control.instance.transform.position.y > -0.1f);
        }
    }
}
