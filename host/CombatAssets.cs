// The combat assets made in code in their plainest working form: the fraction's small bullet, the electric bullet's
// lightnings, the collectable ammo, the kill rewards (coins, NK, a life, armor, a booster pickup) and the smallest root
// Enemy the combat jobs need until the enemies' own prefabs come: a turret that wakes when the player comes near,
// shoots, hurts on contact and drops kill rewards.
using System;
using DigitalRuby.LightningBolt;
using Quasatec;
using Quasatec.Enemies;
using UnityEngine;

namespace Host
{
    public static partial class Assets
    {
        static SmallBullet SmallBulletPrefab()
        {
            return Scenes.Prefab(() =>
            {
                var g = Scenes.Go("SmallBullet");
                g.AddComponent<Rigidbody>().isKinematic = true;
                var collider = g.AddComponent<SphereCollider>();
                collider.radius = 0.15f;
                collider.isTrigger = true;
                var skin = Scenes.Go("Skin", g.transform);
                skin.AddComponent<SpriteRenderer>().sprite = Sprite("small_bullet");
                skin.AddComponent<BulletSkinRotator>();
                var bullet = g.AddComponent<SmallBullet>();
                bullet.speed = 15f;
                bullet.wallMask = LayerMask.GetMask("MainWall", "RicochetElement");
                bullet.ricochetSFX = Clip("ricochet");
                return bullet;
            });
        }

        // The chain lightnings and the lightning from the sky, each a pool of bolts drawn from a start to an end object.
        static BulletElectricLightnings LightningsPrefab()
        {
            return Scenes.Prefab(() =>
            {
                var bolt = Scenes.Go("LightningBolt").AddComponent<LightningBoltScript>();
                bolt.StartObject = Scenes.Go("Start", bolt.transform);
                bolt.EndObject = Scenes.Go("End", bolt.transform);
                var g = Scenes.Go("Lightnings");
                var chain = g.AddComponent<BulletElectricLightnings>();
                chain.lightningPref = bolt;
                chain.durationMin = 0.2f;
                chain.durationMax = 0.4f;
                var sky = g.AddComponent<BulletElectricLightningFromTheSky>();
                sky.lightningPref = bolt;
                sky.durationMin = 0.3f;
                sky.durationMax = 0.5f;
                return chain;
            });
        }

        // Ammo of one type: it jumps out of the dead enemy, lands, and its magnet pulls it to the player near it.
        static CollectableAmmo AmmoPrefab(BulletType type)
        {
            return Scenes.Prefab(() =>
            {
                var g = Scenes.Go("CollectableAmmo_" + type);
                g.AddComponent<BoxCollider>().size = Vector3.one * 0.3f;
                g.AddComponent<SpriteRenderer>().sprite = Sprite("ammo_" + type);
                var magnet = Scenes.Go("Magnet", g.transform).AddComponent<CollectableObjectMagnet>();
                magnet.radius = 2.5f;
                magnet.speed = 6f;
                var ammo = g.AddComponent<CollectableAmmo>();
                ammo.bulletType = type;
                ammo.radius = 0.5f;
                ammo.usePhysics = true;
                ammo.forcePower = 3f;
                ammo.sfxCollect = Clip("ammo_pick");
                return ammo;
            });
        }

        // A kill reward: thrown out of the dead enemy (KillRewardController), it lands on its body and is picked up by
        // the zone around it; the player's magnet pulls a KillRewardPickUp.
        static GameObject Reward(string name, Action<GameObject> content)
        {
            return Scenes.Prefab(() =>
            {
                var g = Scenes.Go(name);
                g.AddComponent<Rigidbody>().freezeRotation = true;
                g.AddComponent<SphereCollider>().radius = 0.2f;
                var fly = g.AddComponent<KillRewardController>();
                fly.minPower = 1.5f;
                fly.maxPower = 3f;
                g.AddComponent<SpriteRenderer>().sprite = Sprite(name);
                content(g);
                return g;
            });
        }

        static GameObject PickUpReward(KillRewardType type, Action<KillRewardPickUp> setup)
        {
            return Reward("Reward_" + type, g =>
            {
                var zone = Scenes.Go("PickUpZone", g.transform).AddComponent<SphereCollider>();
                zone.radius = 0.5f;
                zone.isTrigger = true;
                var pickUp = g.AddComponent<KillRewardPickUp>();
                pickUp.type = type;
                pickUp.pickUpSFX = Clip("reward_pick");
                setup(pickUp);
            });
        }

        static GameObject BoosterReward()
        {
            return Reward("Reward_Booster", g =>
            {
                var zone = Scenes.Go("Booster", g.transform);
                zone.AddComponent<SphereCollider>().isTrigger = true;
                var booster = zone.AddComponent<TalteLix.Booster>();
                booster.sRenderer = zone.AddComponent<SpriteRenderer>();
                booster.busterBase = Array.ConvertAll((BoosterType[])Enum.GetValues(typeof(BoosterType)), t => new TalteLix.Booster.BoosterBase { busterType = t, busterIcon = Sprite("booster_" + t) });
            });
        }

        // The skins a reward may show: all but the default (0) and NoBody (the last).
        static T[] Skins<T>() where T : Enum
        {
            var all = (T[])Enum.GetValues(typeof(T));
            return all[1..^1];
        }

        // What a skin reward shows: the outfit or weapon it rents.
        static T Look<T>(string name, Action<T> setup) where T : MonoBehaviour
        {
            return Scenes.Prefab(() =>
            {
                var look = Scenes.Go(name).AddComponent<T>();
                look.gameObject.AddComponent<SpriteRenderer>().sprite = Sprite(name);
                setup(look);
                return look;
            });
        }

        // What a killed enemy may drop, with its chance: coins always, the rest now and then.
        public static KillRewartProperties[] KillRewards()
        {
            KillRewartProperties Drop(GameObject pref, float chance) => new KillRewartProperties { pref = pref, chance = chance };
            return new[]
            {
                Drop(PickUpReward(KillRewardType.KMF, p => { p.minKMF = 3; p.maxKMF = 6; }), 100),
                Drop(PickUpReward(KillRewardType.NK, p => p.NK = 1), 20),
                Drop(PickUpReward(KillRewardType.Life, p => p.lifeCount = 1), 20),
                Drop(PickUpReward(KillRewardType.Armor, p => p.armorCount = 1), 20),
                Drop(PickUpReward(KillRewardType.ClothesSkin, p => p.rewardClothesPrefs = Array.ConvertAll(Skins<CharacterSkinType>(), s => Look<RewardClothes>("Clothes_" + s, r => r.clothesType = s))), 5),
                Drop(PickUpReward(KillRewardType.WeaponSkin, p => p.rewardWeaponsPrefs = Array.ConvertAll(Skins<WeaponSkinType>(), s => Look<RewardWeapon>("Weapon_" + s, r => r.weaponType = s))), 5),
                Drop(BoosterReward(), 15),
            };
        }

        public static EnemyBullet EnemyBulletPrefab()
        {
            return Scenes.Prefab(() =>
            {
                var g = Scenes.Go("EnemyBullet");
                g.layer = Scenes.EnemyBulletLayer;
                g.AddComponent<Rigidbody>().isKinematic = true;
                var collider = g.AddComponent<SphereCollider>();
                collider.radius = 0.2f;
                collider.isTrigger = true;
                g.AddComponent<SpriteRenderer>().sprite = Sprite("enemy_bullet");
                var bullet = g.AddComponent<EnemyBullet>();
                bullet.speed = 8f;
                bullet.distance = 15f;
                bullet.damage = 1;
                return bullet;
            });
        }
    }

    public static partial class Scenes
    {
        // The tutorial's turret made a room's enemy: a body the player's shots push, a radar that wakes it, the animator
        // states that raise its wake-up and shot events, its bullets, a contact that hurts and the rewards it drops.
        public static RoomObj CombatEnemyPrefab()
        {
            return Prefab(() =>
            {
                var turret = SleepingTurret("CombatTurret", Vector3.zero);
                var g = turret.gameObject;
                var body = g.AddComponent<Rigidbody>();
                body.constraints = RigidbodyConstraints.FreezeAll;
                g.AddComponent<EnemyLevelConfig>();
                var controller = g.GetComponentInChildren<Animator>(true).runtimeAnimatorController;
                controller.AddState("idle", 1f, loop: true, boolName: "idle").AddEvent(0f, "Handle_WokeUpTriggered");
                controller.AddState("shot", 0.2f, trigger: "shot", next: "idle").AddEvent(0.1f, "Handle_ShootTriggered");
                turret.shotProperties.bulletPref = Assets.EnemyBulletPrefab();

                var radar = Go("Radar", g.transform);
                radar.layer = PlayerRadarLayer;
                radar.AddComponent<SphereCollider>().isTrigger = true;
                var scan = radar.AddComponent<PlayerRadar>();
                scan.radius = 6f;
                scan.playerMask = LayerMask.GetMask("Player");
                scan.baseEnemy = turret;
                var contact = Box(g.transform, "Contact", new Vector3(0, 0.5f, 0), new Vector3(1.2f, 1, 1.2f), EnemyLayer, true);
                var hitBox = contact.gameObject.AddComponent<HitBoxEnemy>();
                hitBox.baseEnemy = turret;
                hitBox.damageToPlayer = true;

                var reward = g.AddComponent<KillReward>();
                reward.maxDistance = 1.5f;
                reward.wallMask = LayerMask.GetMask("MainWall");
                reward.killProps = Assets.KillRewards();

                var obj = g.AddComponent<RoomObj>();
                obj.type = RoomObjType.enemy;
                obj.cols = g.GetComponentsInChildren<Collider>(true);
                return obj;
            });
        }
    }
}
