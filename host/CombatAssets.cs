// The combat assets made in code in their plainest working form: the fraction's small bullet, the electric bullet's
// lightnings, the collectable ammo and the kill rewards the enemies drop (coins, NK, a life, armor, a booster pickup,
// a skin to rent).
using System;
using DigitalRuby.LightningBolt;
using Quasatec;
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
                g.layer = Scenes.RewardLayer;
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
                // KillReward reads every reward's KillRewardPickUp; the booster zone below picks this one up.
                g.AddComponent<KillRewardPickUp>();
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

        static KillRewartProperties[] killRewards;

        // What a killed enemy may drop, with its chance: coins always, the rest now and then (made once per start).
        public static KillRewartProperties[] KillRewards()
        {
            if (killRewards != null && killRewards[0].pref != null) return killRewards;
            KillRewartProperties Drop(GameObject pref, float chance) => new KillRewartProperties { pref = pref, chance = chance };
            return killRewards = new[]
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
    }
}
