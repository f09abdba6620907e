// The parts every level scene (home, game, tutorial) holds: the managers, the camera, the player and the gameplay HUD.
using System;
using System.Reflection;
using Quasatec;
using Quasatec.UI;
using UnityEngine;
using UnityEngine.UI;
using ZenroTia;

namespace Host
{
    public static partial class Scenes
    {
        // Layers as the project's tag manager names them.
        public const int PlayerLayer = 8, EnemyLayer = 9, MainWallLayer = 10, RicochetLayer = 11, PlayerRadarLayer = 12, EnemyBulletLayer = 13, BulletLayer = 14;
        // The kill rewards' solid bodies: they lie on the floor and stop at walls, but never push the player.
        public const int RewardLayer = 15;

        /// <summary>
        /// Boot.Start calls this before any scene is registered; every later
        /// LayerMask.GetMask("MainWall") and similar call looks up these names.
        /// </summary>
        public static void Layers()
        {
            LayerMask.Define(PlayerLayer, "Player");
            LayerMask.Define(EnemyLayer, "Enemy");
            LayerMask.Define(MainWallLayer, "MainWall");
            LayerMask.Define(RicochetLayer, "RicochetElement");
            LayerMask.Define(PlayerRadarLayer, "PlayerRadar");
            LayerMask.Define(EnemyBulletLayer, "EnemyBullet");
            LayerMask.Define(BulletLayer, "Bullet");
            // The collision matrix: what senses the player (radars, pick-up zones) touches only the player; enemy bullets
            // touch only the player and the walls; the player's bullets and the rewards' bodies pass through the player.
            Physics.IgnoreLayerCollision(BulletLayer, PlayerLayer);
            // The rewards' bodies ignore the player only; they still collide with walls and the
            // floor on every other layer.
            Physics.IgnoreLayerCollision(RewardLayer, PlayerLayer);
            // Runs over all 32 layers, 0 to 31. PlayerRadar then meets only Player, so even two
            // radars ignore each other. EnemyBullet meets only Player, MainWall and
            // RicochetElement. For example, EnemyBullet against Enemy (9) is ignored, so an
            // enemy's shot passes through other enemies.
            for (int layer = 0; layer < 32; layer++)
            {
                if (layer != PlayerLayer) Physics.IgnoreLayerCollision(PlayerRadarLayer, layer);
                if (layer != PlayerLayer && layer != MainWallLayer && layer != RicochetLayer) Physics.IgnoreLayerCollision(EnemyBulletLayer, layer);
            }
        }

        // The managers a level scene holds; the ones that keep themselves across loads (DontDestroyOnLoad) wake only once.
        public static GameManager Managers(GameObject player)
        {
            // The player object comes in already built, so a scene has to make the player before
            // the managers.
            var game = Go("GameManager").AddComponent<GameManager>();
            game.player = player;

            Go("LevelConfigMan").AddComponent<LevelConfigMan>().levelConfigs = Assets.LevelConfigs();

            var bullets = Go("BulletManager").AddComponent<BulletManager>();
            bullets.bulletPrefs = Assets.Bullets();

            var boosters = Go("BoosterManager").AddComponent<BoosterManager>();
            // One BoosterProperties for each BoosterType value, in enum order, each with the
            // sprite "booster_" plus that value's name.
            boosters.boosterProps = Array.ConvertAll((BoosterType[])Enum.GetValues(typeof(BoosterType)), t => new BoosterProperties { type = t, icon = Assets.Sprite("booster_" + t) });

            // This one is named OldShopBase and gets shop category contents; the ShopBase that
            // Monetization makes gets product lists instead.
            var shop = Go("OldShopBase").AddComponent<ShopBase>();
            shop.shopCategoryContents = Assets.ShopCategoryContents();
            Go("CollectableAmmoManager").AddComponent<CollectableAmmoManager>().propertiesTemplate = Assets.CollectableAmmo();
            // The three rent managers share one object, and each is fed its own rent list from
            // Assets.
            var rents = Go("RentManagers");
            rents.AddComponent<BulletRentManager>().rentedBullets = Assets.BulletRents();
            rents.AddComponent<WeaponRentManager>().rentedWeapons = Assets.WeaponRents();
            rents.AddComponent<SkinRentManager>().rentedSkins = Assets.SkinRents();

            // Unity UI buttons receive clicks only while an EventSystem exists in the scene.
            var es = Go("EventSystem");
            es.AddComponent<UnityEngine.EventSystems.EventSystem>();
            return game;
        }

        // The money side, kept across scenes from the first scene on: bank, shop, store, ads and analytics.
        public static void Monetization()
        {
            // Bank, shop, purchaser and ads are made as children of this root, so they move with
            // it and with its MonetizationDontDestroy. Analitycs is made at the scene root
            // instead.
            var monetization = Go("Monetization");
            monetization.AddComponent<MonetizationDontDestroy>();
            Go("Bank", monetization.transform).AddComponent<Bank>();
            Go("ShopBase", monetization.transform).AddComponent<ZenroTia.ShopBase>().productLists = Assets.ProductLists();
            Go("InAppPurchaser", monetization.transform).AddComponent<InAppPurchaser>();
            Go("ADS", monetization.transform).AddComponent<ADS>();
            Go("Analitycs").AddComponent<Analitycs>().useAnalytics = true;
        }

        // A camera that follows the player from above, as the level scenes frame it.
        public static CameraFollow CameraRig(Control player)
        {
            var rig = Go("CameraRig");
            // The rig starts on the player, so the very first frame already frames the player.
            rig.transform.position = player.transform.position;
            var follow = rig.AddComponent<CameraFollow>();
            var cam = Go("Main Camera", rig.transform);
            cam.tag = "MainCamera";
            // The camera sits 12 up and 8 back. Its look direction (0, -12, 8) added to that
            // offset gives (0, 0, 0), so it aims at the rig's origin, about 56 degrees below the
            // horizon (atan 12/8).
            cam.transform.localPosition = new Vector3(0, 12, -8);
            cam.transform.rotation = Quaternion.LookRotation(new Vector3(0, -12, 8), Vector3.up);
            follow.cam = cam.AddComponent<Camera>();
            cam.AddComponent<CameraSaturationControl>();
            // cameraTarget is set in Player, so Player must run before CameraRig, or the follow
            // target is null.
            follow.target = player.cameraTarget;
            return follow;
        }

        public static Control Player(Vector3 position)
        {
            var root = Go("Player");
            var rb = root.AddComponent<Rigidbody>();
            rb.freezeRotation = true;
            var control = root.AddComponent<Control>();
            // DeathManager is read from the root after Control is added; its fields are filled at
            // the end of this method.
            var death = root.GetComponent<DeathManager>();
            control.speed = 5f;
            control.wallMask = LayerMask.GetMask("MainWall");
            control.tpDuration = 0.2f;
            control.tpDistance = 3f;
            control.tpCooldown = 1f;
            control.tpTunnelSFX = Assets.Clip("tunnel");
            control.hitSFX = Assets.Clip("player_hit");
            control.deathSFX = Assets.Clip("player_death");

            var body = Go("Collider", root.transform);
            body.tag = "Player";
            // Only this child carries the Player tag and layer, not the root. The radars' Player
            // mask and the collision matrix from Layers therefore see this capsule alone.
            body.layer = PlayerLayer;
            var capsule = body.AddComponent<CapsuleCollider>();
            capsule.radius = 0.4f;
            capsule.height = 1f;
            // Its bottom a little under the root: the root rests just above the floor, as the engine's contact offset keeps
            // it, so the rays cast from it (teleport, auto-aim) meet the walls standing on the floor.
            capsule.center = new Vector3(0, 0.45f, 0);

            // The visual chain is Base, then Pelvis, then Body, then Hand. The pelvis and the body
            // each get their own Animator and controller, and the body's animator is told which
            // pelvis it sits on.
            var tBase = Go("Base", root.transform);
            control.tBase = tBase.transform;
            var pelvis = Go("Pelvis", tBase.transform);
            control.pelvisRotation = pelvis.AddComponent<PelvisRotationAnim>();
            control.pelvisRotation.anim = pelvis.AddComponent<Animator>();
            control.pelvisRotation.anim.runtimeAnimatorController = Assets.pelvis;
            var torso = Go("Body", pelvis.transform);
            control.pelvisRotation.body = torso.transform;
            control.bodyAnimator = torso.AddComponent<BodyRotationAnim>();
            control.bodyAnimator.animator = torso.AddComponent<Animator>();
            control.bodyAnimator.animator.runtimeAnimatorController = Assets.body;
            control.bodyAnimator.pelvis = pelvis.transform;

            var hand = Go("Hand", torso.transform);
            hand.transform.localPosition = new Vector3(0, 0.6f, 0);
            var gun = hand.AddComponent<HandGun>();
            control.gun = gun;
            gun.bodyRotation = control.bodyAnimator;
            // The muzzle hangs from the root, not the hand, so the pelvis and body animations
            // don't move it. The gun and the double barrel both fire from it, 0.5 above the root.
            var muzzle = Go("Muzzle", root.transform);
            muzzle.transform.localPosition = new Vector3(0, 0.5f, 0);
            gun.separateMuzzle = muzzle.transform;
            var barrelGo = Go("DoubleBarrel", hand.transform);
            var barrel = barrelGo.AddComponent<DoubleBarrel>();
            barrel.control = control;
            barrel.muzzle = muzzle.transform;
            barrel.bodyAnim = control.bodyAnimator;
            barrel.wallMask = LayerMask.GetMask("MainWall");
            barrel.dryShotSFX = Assets.Clip("dry_shot");
            var weaponSkin = barrelGo.AddComponent<SkinManager_Weapon>();
            weaponSkin.gunSpriteRender = barrelGo.AddComponent<SpriteRenderer>();
            // Each string is a field name on SkinManager_Weapon, set by reflection. The sprite
            // name drops "Sprite", so "croneSprite" loads "gun_crone" and "defaultSprite" loads
            // "gun_default".
            foreach (var s in new[] { "defaultSprite", "croneSprite", "goldenRushSprite", "ladiesManSprite", "bazookaSprite" })
                Set(weaponSkin, s, Assets.Sprite("gun_" + s.Replace("Sprite", "")));

            var skin = Go("Skin", tBase.transform).AddComponent<SkinManager_Character>();
            skin.container = skin.transform;
            skin.weaponSkinManager = weaponSkin;
            skin.doubleBarrel = barrel;
            skin.handGun = gun;
            skin.playerControl = control;
            skin.body = new BodyParts();
            // Every public field of BodyParts gets a SpriteRenderer child named after the field.
            // SetValue throws if a field cannot hold a SpriteRenderer.
            foreach (var f in typeof(BodyParts).GetFields())
                f.SetValue(skin.body, Go(f.Name, skin.transform).AddComponent<SpriteRenderer>());
            // Every public SkinParts field on the character skin manager gets a fresh instance, so
            // none is left null.
            foreach (var f in typeof(SkinManager_Character).GetFields())
                if (f.FieldType == typeof(SkinParts)) f.SetValue(skin, new SkinParts());

            var aim = Go("AutoAimZone", root.transform);
            aim.AddComponent<SphereCollider>().isTrigger = true;
            // The auto-aim trigger sphere reaches 7 units around the player, and its rays stop at
            // MainWall only.
            aim.GetComponent<SphereCollider>().radius = 7f;
            gun.aim = aim.AddComponent<AutoAimZone>();
            gun.aim.wallMask = LayerMask.GetMask("MainWall");

            var magnet = Go("MagnetZone", root.transform);
            var magnetCollider = magnet.AddComponent<SphereCollider>();
            // The magnet zone keeps the SphereCollider's default radius of 0.5.
            magnetCollider.isTrigger = true;
            magnet.AddComponent<MagnetBulletZone>();

            var target = Go("CameraTarget", root.transform);
            control.cameraTarget = target.transform;

            // On death only Base and the visuals under it are switched off. The collider, zones,
            // muzzle and camera target stay active.
            death.objsToDeactivate = new[] { tBase };
            death.deathFX_Pref = Prefab(() => Go("DeathFX"));

            // The last chance turns its own muzzle about its z axis, laid flat so that its right points along the floor.
            var saveMe = Go("SaveMeSystem", root.transform).AddComponent<SaveMeSystem>();
            saveMe.transform.localPosition = new Vector3(0, 0.5f, 0);
            // The rotation is set in world space while the root is still unrotated.
            saveMe.transform.rotation = Quaternion.Euler(90, 0, 0);
            saveMe.gun = gun;
            saveMe.muzzle = Go("SaveMeMuzzle", saveMe.transform).transform;
            saveMe.rotateSpeed = 90f;
            saveMe.muzzleArrow = Go("MuzzleArrow", saveMe.muzzle);
            // The arrow starts hidden.
            saveMe.muzzleArrow.SetActive(false);
            // The root is moved last. The children keep their local offsets, so the whole rig
            // lands at position, and CameraRig can then read it.
            root.transform.position = position;
            return control;
        }

        // The input that drives the player: InputControl with the gamepad poller.
        public static void PlayerInput()
        {
            // Both components share one object, and their order of adding is what the comment
            // below relies on.
            var input = Go("InputControl");
            // The poller updates first: it switches the control type before InputControl reads the A button.
            input.AddComponent<GamepadInput>();
            input.AddComponent<InputControl>();
        }

        // The gameplay HUD (ScreenGamePlay): lives and armor, minimap button, pause/settings, money, bullets and the on-screen gamepad.
        public static ScreenGamePlay ScreenGamePlayPrefab()
        {
            var screen = Screen<ScreenGamePlay>("ScreenGamePlay");
            Prefab(() =>
            {
                var hud = Go("Hud", screen.transform);
                screen.healthText = Label(hud.transform, "Lives", "");
                screen.armorText = Label(hud.transform, "Armor", "");
                screen.minimapMap = Go("MinimapMap", hud.transform);
                // Each click flips the minimap between shown and hidden from whatever state it is
                // in.
                screen.miniMapBtn = Button(hud.transform, "MinimapBtn", () => screen.minimapMap.SetActive(!screen.minimapMap.activeSelf));

                var pauseBtns = Go("PauseButtons", hud.transform).AddComponent<GameScreenPauseBtn>();
                pauseBtns.pauseBtn = Button(pauseBtns.transform, "PauseBtn", screen.pauseBtnClick).gameObject;
                pauseBtns.settingsBtn = Button(pauseBtns.transform, "SettingsBtn", screen.OnSettingsBtnClick).gameObject;

                var money = Go("MoneyPanel", hud.transform).AddComponent<MoneyPanel>();
                money.KMFField = Label(money.transform, "Coins", "0");
                money.moneyBtn = Button(money.transform, "MoneyBtn", money.OnMoneyBtnCick);
                // The plus icon is a child of the money button, so it shows on the button.
                money.plusIcons = new[] { Go("Plus", money.moneyBtn.transform) };

                var bullets = Go("BulletsHandler", hud.transform).AddComponent<BulletsHandler>();
                // Two bullet slots, in the order BulletsHandler receives them.
                bullets.bulletsContainer = new[] { Go("Bullet1", bullets.transform), Go("Bullet2", bullets.transform) };

                var pad = Go("UIGamepad", hud.transform).AddComponent<UIGamepad>();
                // The joystick is made with a RectTransform from the start, because the cast on
                // the next lines would throw on a plain Transform.
                var stick = new GameObject("Joystick", typeof(RectTransform));
                stick.transform.SetParent(pad.transform);
                stick.AddComponent<Joystick>();
                pad.joystickTransform = (RectTransform)stick.transform;
                pad.shotBtn = Button(pad.transform, "ShotBtn", pad.OnShotBtnClick);
                pad.shotBtn.gameObject.AddComponent<Image>();
                pad.shootSprite = Assets.Sprite("shoot");
                pad.activateSprite = Assets.Sprite("activate");
                // The activate glow sits on the shot button and starts hidden; the shoot and
                // activate sprites are kept on the pad.
                pad.activateGlowImg = Go("ActivateGlow", pad.shotBtn.transform).AddComponent<Image>();
                pad.activateGlowImg.gameObject.SetActive(false);
                // The teleport button is not stored: only its click handler on the pad matters.
                Button(pad.transform, "TeleportBtn", pad.OnTeleportBtnClick);
            });
            return screen;
        }
    }
}
