// The boss (MegaBro) as its prefab holds it, made in code: each behaviour's properties paired with the shot type its
// code needs (TripleShoot: Triple; UndergroundWarm: EightSide, the RoundShot that raises OnShoted; Rage: Single), the
// animator whose events the behaviours wait for, the skins, the heal totem and the enemies it summons.
using Quasatec;
using Quasatec.Enemies;
using UnityEngine;

namespace Host
{
    public static partial class Assets
    {
        /// <summary>
        /// Holds the boss prefab that BossTile builds. It stays null until BossTile has run, and
        /// each later call replaces it with a new prefab.
        /// </summary>
        public static RoomObj megaBro;

        static SpawnerTile BossTile()
        {
            // The prefab is stored in megaBro before the tile is made, so the tile and the public
            // field hold the same RoomObj reference.
            megaBro = Scenes.Prefab(() => Boss());
            return Tile<SpawnerTile>("BossTile", megaBro);
        }

        /// <summary>
        /// Makes an upright capsule on its own child object, two units tall and centred one unit
        /// up, so it rises from the child's origin. Triggers go on the enemy layer and solid
        /// capsules stay on layer 0.
        /// </summary>
        static CapsuleCollider Capsule(GameObject g, string name, float radius, bool trigger)
        {
            var c = Scenes.Go(name, g.transform).AddComponent<CapsuleCollider>();
            c.gameObject.layer = trigger ? Scenes.EnemyLayer : 0;
            c.center = new Vector3(0, 1, 0);
            c.radius = radius;
            c.height = 2f;
            c.isTrigger = trigger;
            return c;
        }

        static RoomObj Boss()
        {
            var g = Scenes.Go("MegaBro");
            Body(g, true);
            var boss = g.AddComponent<MegaBro>();
            // The 0.9 hit box is wider than the 0.7 solid capsule, so shots register slightly
            // outside the body the boss collides with.
            var hit = Capsule(g, "HitBox", 0.9f, true);
            hit.tag = "Enemy";
            var solid = Capsule(g, "Solid", 0.7f, false);
            // Both capsules go to the boss so the underground behaviour can switch them off. The
            // same two are also listed in RoomObj.cols below.
            boss.collidersForDeactivateInWarmBehavior = new[] { hit, solid };
            var obj = g.AddComponent<RoomObj>();
            obj.type = RoomObjType.boss;
            obj.cols = new Collider[] { hit, solid };
            g.AddComponent<CollectableAmmoSpawnerOnDeath>();
            var reward = g.AddComponent<KillReward>();
            reward.wallMask = WallMask;
            reward.killProps = KillRewards();
            Radar(boss, 14f);

            var sfx = Scenes.Go("SFX", g.transform);
            sfx.AddComponent<EnemySFX>();
            var sounds = sfx.AddComponent<MegaBroSounds>();
            // Fills every public AudioClip field by reflection with the clip named "megabro_" plus
            // the field name; a field named x loads "megabro_x". Array fields are skipped because
            // their type is not AudioClip, so laughSounds is set by hand next.
            foreach (var f in typeof(MegaBroSounds).GetFields())
                if (f.FieldType == typeof(AudioClip)) f.SetValue(sounds, Clip("megabro_" + f.Name));
            sounds.laughSounds = new[] { Clip("megabro_laugh_1"), Clip("megabro_laugh_2") };

            // The skins: each behaviour's look is an object the skin controller shows.
            var skin = Scenes.Go("Skin", g.transform);
            var skins = skin.AddComponent<MegaBroSkinController>();
            // Look indexes this array by the skin's integer value, so the five skins used below
            // must have values 0 to 4. A larger value would throw IndexOutOfRangeException.
            var looks = new GameObject[5];
            MegaBroSkinController.MegaBroSkinReactor Look(MegaBroSkin s)
            {
                looks[(int)s] = Scenes.Go(s + "Skin", skin.transform);
                return new MegaBroSkinController.MegaBroSkinReactor { activateObjects = new[] { looks[(int)s] } };
            }
            skins.baseSkinReactor = Look(MegaBroSkin.Base);
            skins.invisibleSkinReactor = Look(MegaBroSkin.Invisible);
            skins.healSkinReactor = Look(MegaBroSkin.Heal);
            skins.shamanSkinReactor = Look(MegaBroSkin.Shaman);
            skins.explosiveSkinReactor = Look(MegaBroSkin.Explosive);
            // This is assigned after all five Look calls, so the array already holds every look
            // object.
            skins.deactivateSkinObjects = looks;
            skins.switchStateFX = Fx("SwitchStateFX");

            // The model (MegaBroAnimTrigger finds the skin controller two levels up) and its animator's events.
            var model = Scenes.Go("Model", Scenes.Go("Body", skin.transform).transform);
            model.AddComponent<MeshRenderer>();
            // Idle and move are chosen by the integer parameter speed (0 and 1). The other states
            // are entered by triggers and fire their events at the given times; shoot, for
            // example, fires OnShootTriggered at 0.2 of its 0.4.
            var c = new RuntimeAnimatorController("MegaBro");
            c.AddState("idle", 1f, loop: true, intName: "speed", intValue: 0);
            c.AddState("move", 0.6f, loop: true, intName: "speed", intValue: 1);
            c.AddState("shoot", 0.4f, trigger: "shoot", next: "idle").AddEvent(0.2f, "OnShootTriggered");
            c.AddState("hit_ultimate", 0.8f, trigger: "hit_ultimate", next: "idle").AddEvent(0.4f, "OnMakeSwitchStateFXTriggered").AddEvent(0.8f, "Handle_HitUltimateTriggered");
            // Disappearance and death name no next state. Within disappearance the mask material
            // comes first (0.2), the colliders go off after it (0.3), and the handler runs at 0.6,
            // the end of the clip. Appearance mirrors this order.
            c.AddState("disappearance", 0.6f, trigger: "disappearance").AddEvent(0.2f, "SwitchMaterialToMask")
                .AddEvent(0.3f, "OnNeedToTurnOffColliders").AddEvent(0.6f, "Handle_DisappearanceTriggered");
            c.AddState("appearance", 0.6f, trigger: "appearance", next: "idle").AddEvent(0.2f, "SwitchMaterialToDefault")
                .AddEvent(0.3f, "OnNeedToTurnOnColliders").AddEvent(0.6f, "OnAppearanceTriggered");
            c.AddState("cast", 1f, trigger: "cast", next: "idle").AddEvent(0.6f, "Handle_CastTriggered");
            c.AddState("death", 1.5f, trigger: "death").AddEvent(0.5f, "OnDeathTriggered").AddEvent(1f, "OnDeathTriggeredVanish");
            Animated(model, c);
            var animator = model.AddComponent<MegaBroAnimator>();
            animator.model = model.transform;
            animator.deathVanishDuration = 1f;
            var materials = model.AddComponent<MegaBroChangeMaterial>();
            // Two distinct Standard-shader materials that MegaBroAnimTrigger is given to swap
            // between on the SwitchMaterial events.
            materials.defMaterial = new Material(Shader.Find("Standard")) { name = "MegaBro" };
            materials.maskMaterial = new Material(Shader.Find("Standard")) { name = "MegaBroMask" };
            var trigger = model.AddComponent<MegaBroAnimTrigger>();
            trigger.MB_changeMaterial = materials;
            trigger.broHat = Scenes.Go("Hat", model.transform).AddComponent<MegaBroHat>();

            // One muzzle one unit up and one bullet prefab, shared by all three shooting
            // behaviours.
            var muzzle = Child(g.transform, "Muzzle", new Vector3(0, 1, 0));
            var bullet = Bullet<MegaBroBullet>("MegaBroBullet");
            // queueCount 3 with 0.4 between shots fires at 0, 0.4 and 0.8, so each wave spans 0.8.
            // Then durationBenweenShotWaves of 2 passes before the next wave.
            boss.behaviorTripleShotProperties = new MegaBroBehavior_TripleShoot.Properties
            {
                skin = MegaBroSkin.Base, speed = 1.5f, maxDistance = 3f, durationBenweenShotWaves = 2f, shotType = ShotType.Triple,
                shotProperties = new MegaBroShotBehavior_TrippleShot.Properties { bulletPref = bullet, muzzle = muzzle, queueCount = 3, durationBetweenShots = 0.4f },
            };
            // Only the bullet and muzzle are set here, so the other shot properties keep their
            // defaults.
            boss.behaviorUnderwormProperties = new MegaBroBehavior_UndergroundWarm.Properties
            {
                skin = MegaBroSkin.Invisible, speed = 6f, distanceMin = 3f, distanceMax = 5f, restBeforeStartDuration = 0.5f, shotType = ShotType.EightSide,
                shotProperties = new MegaBroShotBehavior_TrippleShot.Properties { bulletPref = bullet, muzzle = muzzle },
            };
            // Four totems are placed between 2 and 4 units away, with a heal period of 1 and a
            // heal count of 1.
            boss.behaviorHealProperties = new MegaBroBehavior_Heal.Properties
            {
                skin = MegaBroSkin.Heal, prefTotem = Totem(), fxHealing = Scenes.Go("HealingFX", g.transform).AddComponent<ParticleSystem>(),
                delay = 1f, totemsCount = 4, totemDistanceMin = 2f, totemsDistanceMax = 4f, healPeriod = 1f, healCount = 1,
            };
            // Three enemies are drawn from a pool of four prefabs, each built by its own builder
            // with false passed.
            boss.behaviorShamanProperties = new MegaBroBehavior_Shaman.Properties
            {
                skin = MegaBroSkin.Shaman, delay = 1f, enemiesCount = 3, totemDistanceMin = 2f, totemsDistanceMax = 4f, fxCreateEnemyPref = FxParticles("SummonFX"),
                prefEnemies = new Enemy[] { AngryBrain(false), Slowboat(false), Sweety(false), Mimicry(false) },
            };
            boss.behaviorRageProperties = new MegaBroBehavior_Rage.Properties
            {
                skin = MegaBroSkin.Explosive, shotType = ShotType.Single, delay = 1f, speed = 3f, maxWalkDistance = 3f,
                shotProperties = new MegaBroShotBehavior_RageShot.Properties { bulletPref = bullet, muzzle = muzzle, durationBetweenShots = 0.4f },
            };
            // The RoomObj is returned, not the GameObject, so Scenes.Prefab and megaBro hold the
            // component.
            return obj;
        }

        // A totem the boss casts to heal while it stands; each dies when shot enough.
        static MegaBroTotem Totem()
        {
            // The totem is built with moves set to false, and its placeholder model and appearance
            // effect are attached below.
            var totem = Body<MegaBroTotem>("MegaBroTotem", default, false, moves: false);
            totem.testModel = Scenes.Go("Model", totem.transform);
            totem.fxAppearance = Fx("TotemFX");
            return totem;
        }
    }
}
