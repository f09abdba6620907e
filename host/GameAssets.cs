// The game's data assets made in code in their plainest working form: level configs, bullets, shop products, player animations.
using System;
using System.Collections.Generic;
using Quasatec;
using Quasatec.Shop;
using UnityEngine;
using ZenroTia;

namespace Host
{
    public static partial class Assets
    {
        /// <summary>
        /// Each MakeGame call replaces these three controllers with new instances. Anything that
        /// stored an earlier controller keeps the old one.
        /// </summary>
        public static RuntimeAnimatorController pelvis, body, roboTrader;
        /// <summary>
        /// Sprite fills this cache, keyed by name, and MakeGame clears it. After a reset, a name
        /// that was already handed out gets a new Sprite object.
        /// </summary>
        static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        /// <summary>
        /// Together with bullets and products, these are lazy caches. Null means "not built yet".
        /// LevelConfigs, Bullets and ProductLists each build theirs on first use, and MakeGame
        /// nulls all three so the next call rebuilds.
        /// </summary>
        static List<LevelScrObj> levels;
        static Quasatec.Bullet[] bullets;
        static ProductList[] products;

        /// <summary>
        /// Resets every cache, then rebuilds the three animator controllers. The level, bullet and
        /// product caches are not refilled here; that waits for their accessors' next call.
        /// </summary>
        static void MakeGame()
        {
            sprites.Clear();
            levels = null;
            bullets = null;
            products = null;

            pelvis = new RuntimeAnimatorController("Pelvis");
            // The idle state is tied to the walk bool at false. The walk state names the same bool
            // with no value given, so it takes AddState's default.
            pelvis.AddState("idle", 1f, loop: true, boolName: "walk", boolValue: false);
            pelvis.AddState("walk", 0.5f, loop: true, boolName: "walk");

            body = new RuntimeAnimatorController("Body");
            body.AddState("Rotate", 1f);
            // The shot and hit states are started by triggers of the same names, and each names
            // Rotate as next. Their lengths are 0.2 and 0.3, against Rotate's 1.
            body.AddState("shot", 0.2f, trigger: "shot", next: "Rotate");
            body.AddState("hit", 0.3f, trigger: "hit", next: "Rotate");

            roboTrader = new RuntimeAnimatorController("RoboTrader");
            // Unlike pelvis, this controller's walk parameter is an int: 0 for idle, 1 for walk.
            // ready_for_conversation is a separate bool.
            roboTrader.AddState("idle", 1f, loop: true, intName: "walk", intValue: 0);
            roboTrader.AddState("walk", 1f, loop: true, intName: "walk", intValue: 1);
            roboTrader.AddState("ready_for_conversation", 1f, loop: true, boolName: "ready_for_conversation");
        }

        // A blank placeholder for missing art, one per name.
        public static Sprite Sprite(string name)
        {
            // On a miss this one statement creates the sprite, stores it and returns it. Repeated
            // calls with one name return the same instance until MakeGame clears the cache. A null
            // name throws from the dictionary.
            if (!sprites.TryGetValue(name, out var s)) sprites[name] = s = new Sprite { name = name };
            return s;
        }

        /// <summary>
        /// No caching here: every call creates and names a new unsaved instance of T. Callers that
        /// need one shared asset must keep the reference themselves, as the lazy caches in this
        /// class do.
        /// </summary>
        public static T Asset<T>(string name) where T : ScriptableObject
        {
            var a = (T)ScriptableObject.CreateInstance(typeof(T));
            a.name = name;
            return a;
        }

        // Three levels' configs: start levels 1, 4 and 8, three regular floors each, more rooms and enemy kinds as they go.
        public static List<LevelScrObj> LevelConfigs()
        {
            // Later calls return this same list object, so changing it changes what every later
            // caller sees.
            if (levels != null) return levels;
            levels = new List<LevelScrObj>();
            foreach (int start in new[] { 1, 4, 8 })
            {
                var config = Asset<LevelScrObj>("LevelConfig_" + start);
                config.startLevelNumber = start;
                // roomsAmount uses integer division. For start 1 (1/4 = 0), floors 1 to 3 get 3, 4
                // and 5 rooms. Start 4 gives 4, 5 and 6. Start 8 (8/4 = 2) gives 5, 6 and 7. The
                // Add call needs levelFloors to already exist on a freshly created asset.
                for (int floor = 1; floor <= 3; floor++)
                    config.levelFloors.Add(new LevelFloorConfig { roomsAmount = 2 + floor + start / 4, enemies = FloorEnemies(start, floor) });
                levels.Add(config);
            }
            return levels;
        }

        // The ammo a killed enemy may drop and the drop chances per theme (CollectableAmmoManager); PopupWin lists their bullet types.
        public static CollectableAmmoProperties CollectableAmmo()
        {
            // This accessor is not cached. Every call creates a new properties asset and calls
            // AmmoPrefab again for each type.
            var p = Asset<CollectableAmmoProperties>("CollectableAmmoProperties");
            // Only the three non-base types are listed. Their order sets both ammoPrefs and every
            // theme's bulletChances, so index i means the same bullet type in both arrays.
            var types = new[] { BulletType.Electric, BulletType.Fraction, BulletType.Carbon };
            p.ammoPrefs = Array.ConvertAll(types, AmmoPrefab);
            // There is one entry per LevelSetting value, and all of them are identical. Each of
            // the three types gets base chance 30, step 6 and boss boost 30 in every theme.
            p.settingsProperties = Array.ConvertAll((LevelSetting[])Enum.GetValues(typeof(LevelSetting)), s => new CollectableAmmoSettingProperties
            {
                levelSetting = s,
                bulletChances = Array.ConvertAll(types, b => new CollectableAmmoChance { bulletType = b, baseChance = 30, step = 6, bossBoost = 30 }),
            });
            return p;
        }

        // One bullet prefab per ammo type the bullet manager knows, with the abilities its hit code plays by rank (the
        // second one behind the chance the type names: electroshock, crit; the base bullet falls back to the first).
        public static Quasatec.Bullet[] Bullets()
        {
            // Built once, in the order Base, Electric, Fraction, Carbon. ProductLists and
            // ShopCategoryContents both iterate this array, so a type added here also shows up as
            // a gizmo offer and, unless it is Base, as a bullet product.
            if (bullets != null) return bullets;
            bullets = new Quasatec.Bullet[]
            {
                BulletPrefab<Quasatec.BulletBase>(BulletType.Base, BulletAbilityType.RedirectToEnemy, BulletAbilityType.RedirectToPlayer),
                BulletPrefab<Quasatec.BulletElectric>(BulletType.Electric, BulletAbilityType.LightningFromTheSky, BulletAbilityType.ElectroshokLarge,
                    b => b.electricProperties = new Quasatec.BulletElectric.Properties { lightningsPref = LightningsPrefab() }),
                BulletPrefab<Quasatec.BulletFraction>(BulletType.Fraction, BulletAbilityType.Fraction_x5_SmallDistance, BulletAbilityType.Fraction_x5_LargeDistance,
                    b => b.propertiesFraction = new Quasatec.BulletFraction.Properties { smallBulletPref = SmallBulletPrefab(), smallBulletDistance = 4f }),
                BulletPrefab<BulletCarbon>(BulletType.Carbon, BulletAbilityType.PushEnemy, BulletAbilityType.Crit_x5, b => b.carbonProperties = new BulletCarbon.Properties()),
            };
            return bullets;
        }

        /// <summary>
        /// setup runs right after T is added, before type, properties, ammoProperties, the
        /// abilities and the FX are assigned below. So setup cannot read those fields, and anything
        /// it writes to them is overwritten. The setups passed in only fill their own type-specific
        /// properties.
        /// </summary>
        static Quasatec.Bullet BulletPrefab<T>(BulletType type, BulletAbilityType first, BulletAbilityType second, Action<T> setup = null) where T : Quasatec.Bullet
        {
            return Scenes.Prefab(() =>
            {
                var g = Scenes.Go("Bullet_" + type);
                g.layer = Scenes.BulletLayer;
                var rb = g.AddComponent<Rigidbody>();
                // A kinematic body is not moved by gravity or forces, so the bullet's motion must
                // come from code. The Rigidbody still lets the colliders on this object take part
                // in collision and trigger events.
                rb.isKinematic = true;
                var collider = g.AddComponent<SphereCollider>();
                // One solid body: it hits enemies' trigger hit boxes in flight and lands on the floor once stopped.
                collider.radius = 0.1f;
                var anim = g.AddComponent<Animator>();
                // The idle particles sit on their own IdleFX child and are handed to
                // BulletAnimator.
                g.AddComponent<BulletAnimator>().fxIdle = Scenes.Go("IdleFX", g.transform).AddComponent<ParticleSystem>();
                g.AddComponent<MagnetBulletWorker>();
                // The sprite is on a separate Skin child, apart from the root that carries the
                // body collider and rigidbody.
                var skin = Scenes.Go("Skin", g.transform);
                skin.AddComponent<SpriteRenderer>().sprite = Sprite("bullet_" + type);
                skin.AddComponent<BulletSkinRotator>();
                var b = g.AddComponent<T>();
                setup?.Invoke(b);
                // The pick-up is a separate child on the player radar layer. Its trigger radius of
                // 0.5 is five times the body's 0.1, so it reaches further than the solid body.
                // baseGO and bullet point it back at the root.
                var pickUp = Scenes.Go("PickUp", g.transform).AddComponent<PickUpBullet>();
                pickUp.gameObject.layer = Scenes.PlayerRadarLayer;
                var pickUpZone = pickUp.gameObject.AddComponent<SphereCollider>();
                pickUpZone.radius = 0.5f;
                pickUpZone.isTrigger = true;
                pickUp.baseGO = g;
                pickUp.bullet = b;
                pickUp.pickUpSFX = Clip("bullet_pick");
                b.type = type;
                // The keys come from the enum name in upper case. Electric gives
                // ID_BULLET_ELECTRIC and ID_BULLET_DESC_ELECTRIC, and the invariant casing keeps
                // them the same under any culture.
                b.properties = new Quasatec.Bullet.BulletProperties { distanceMax = 12f, speed = 15f, defaultDamage = 1, icon = Sprite("bullet_icon_" + type), titleCode = "ID_BULLET_" + type.ToString().ToUpperInvariant(), descCode = "ID_BULLET_DESC_" + type.ToString().ToUpperInvariant() };
                // Ranks need 5, 10 and 20 rounds. The x5 pack is cheaper per round: 450 / 5 = 90,
                // against 200 / 2 = 100 for x2. New pack assets are made for every type, Base
                // included.
                b.ammoProperties = new AmmoProperties
                {
                    ranks = new[] { new Rank { ammoCountForAbility = 5 }, new Rank { ammoCountForAbility = 10 }, new Rank { ammoCountForAbility = 20 } },
                    productAmmo_x2 = AmmoProduct(type, 2, 200),
                    productAmmo_x5 = AmmoProduct(type, 5, 450),
                };
                b.abilityFirst = first;
                b.abilitySecond = second;
                b.fxRicochet = new FX { sfx = Clip("ricochet") };
                b.fxHit = new FX { sfx = Clip("bullet_hit") };
                b.fxShot = new FX { sfx = Clip("shot") };
                // The upcast makes the lambda return Quasatec.Bullet. Scenes.Prefab is then
                // inferred for the base type this method returns rather than for T.
                return (Quasatec.Bullet)b;
            });
        }

        /// <summary>
        /// The default name joins type and count, so Electric with 2 gives Ammo_Electric_x2. Gizmo
        /// offers pass their own name instead. Every ammo product gets title key ID_AMMO until a
        /// caller replaces it.
        /// </summary>
        static ShopProductAmmo AmmoProduct(BulletType type, int count, int price, string name = null)
        {
            var p = Asset<ShopProductAmmo>(name ?? "Ammo_" + type + "_x" + count);
            p.bulletType = type;
            p.ammoCount = count;
            p.isConsumable = true;
            p.paymentType = PaymentType.KnownPrice;
            p.price = price;
            p.titleCode = "ID_AMMO";
            p.icon = Sprite("ammo_" + type);
            return p;
        }

        /// <summary>
        /// The name drives both keys and the icon. Coins_1000 gives ID_COINS_1000,
        /// ID_COINS_1000_DESC and the sprite named Coins_1000. inAppCode stays null unless it is
        /// passed, as for main-currency items.
        /// </summary>
        static T Product<T>(string name, PaymentType payment, int price, string inAppCode = null) where T : ShopProduct
        {
            var p = Asset<T>(name);
            p.paymentType = payment;
            p.price = price;
            p.inAppCode = inAppCode;
            p.titleCode = "ID_" + name.ToUpperInvariant();
            p.descCode = "ID_" + name.ToUpperInvariant() + "_DESC";
            p.icon = Sprite(name);
            return p;
        }

        // The shop's products by category (ZenroTia.ShopBase).
        public static ProductList[] ProductLists()
        {
            // Cached like the others. Building these lists also builds the bullet prefabs through
            // Bullets().
            if (products != null) return products;
            var weapons = new List<ShopProduct>();
            // The array's length sets how many skins are sold, cast from WeaponSkinType values 0
            // to 3. Value 0 is free and gets an empty booster array.
            int[] weaponPrices = { 0, 300, 600, 900 };
            for (int i = 0; i < weaponPrices.Length; i++)
            {
                var w = Product<ShopProduct_Weapons>("Weapon_" + (WeaponSkinType)i, PaymentType.MainCurrency, weaponPrices[i]);
                w.skinType = (WeaponSkinType)i;
                // Boosters cycle by i % 3. Skins 1, 2 and 3 get WeaponBoosterType values 1, 2 and
                // 0, each at 1.25.
                w.boosters = i == 0 ? new WeaponBooster[0] : new[] { new WeaponBooster { type = (WeaponBoosterType)(i % 3), multiplicator = 1.25f } };
                weapons.Add(w);
            }
            // Real-money products keep price 0 and carry an in-app code instead. The bazooka is
            // appended after the loop, so it is the last weapon.
            var bazooka = Product<ShopProduct_Weapons>("Weapon_Bazooka", PaymentType.Real, 0, "weapon_bazooka");
            bazooka.skinType = WeaponSkinType.Bazooka;
            bazooka.boosters = new[] { new WeaponBooster { type = WeaponBoosterType.SpeedBoost, multiplicator = 1.5f } };
            weapons.Add(bazooka);

            var clothes = new List<ShopProduct>();
            // Steps by enum value from Default up to, but not including, NoBody, so it assumes
            // those values are consecutive. The price is 250 times the value, with Default free:
            // value 2 costs 500. The booster is the same value cast to ClothesBoosterType.
            for (var s = CharacterSkinType.Default; s < CharacterSkinType.NoBody; s++)
            {
                var c = Product<ShopProduct_Clothes>("Clothes_" + s, PaymentType.MainCurrency, s == CharacterSkinType.Default ? 0 : 250 * (int)s);
                c.skinType = s;
                c.boostType = (ClothesBoosterType)s;
                clothes.Add(c);
            }

            // The gizmos' offers: one round of a bullet type each (the x2/x5 packs stay with the bullets' ammo properties).
            var ammo = new List<ShopProduct>();
            foreach (var b in Bullets())
            {
                // This covers all four bullets, Base included. Each gizmo costs 120 and replaces
                // ID_AMMO with the bullet's own title key.
                var gizmo = AmmoProduct(b.type, 1, 120, "Gizmo_" + b.type);
                gizmo.titleCode = b.properties.titleCode;
                ammo.Add(gizmo);
            }

            var currency = new List<ShopProduct>();
            // Currency packs are consumable real-money items. Each holds its count in countOfKMF
            // under an in-app code such as coins_1000.
            foreach (int coins in new[] { 1000, 5000 })
            {
                var k = Product<ShopProduct_KMF>("Coins_" + coins, PaymentType.Real, 0, "coins_" + coins);
                k.countOfKMF = coins;
                k.isConsumable = true;
                currency.Add(k);
            }

            var actions = new List<ShopProduct>();
            // The bundles refer to the same product instances already in the lists, picked by
            // position. weapons[1] is the 300 skin, and clothes[1] and clothes[2] are the skins
            // right after Default. Changing the loops above changes what these packs contain.
            var starter = Product<ShopProductAction>("Action_Starter", PaymentType.MainCurrency, 400);
            starter.items = new ShopItemsPack { title = "ID_ACTION_STARTER", pack = new ShopProduct[] { weapons[1], clothes[1] } };
            actions.Add(starter);
            var heavy = Product<ShopProductAction>("Action_Heavy", PaymentType.Real, 0, "action_heavy");
            heavy.items = new ShopItemsPack { title = "ID_ACTION_HEAVY", pack = new ShopProduct[] { bazooka, clothes[2] } };
            actions.Add(heavy);

            // ShopCategoryContents finds these lists by category, not by position, so reordering
            // them is harmless.
            products = new[]
            {
                new ProductList { category = ProductCategory.Action, products = actions.ToArray() },
                new ProductList { category = ProductCategory.Ammo, products = ammo.ToArray() },
                new ProductList { category = ProductCategory.Clothes, products = clothes.ToArray() },
                new ProductList { category = ProductCategory.Currency, products = currency.ToArray() },
                new ProductList { category = ProductCategory.Weapon, products = weapons.ToArray() },
            };
            return products;
        }

        // The older shop's lists (root ShopBase) hold the same products.
        public static ShopCategoryContent[] ShopCategoryContents()
        {
            var lists = ProductLists();
            // Of returns the very arrays ProductLists holds, so both shops share weapon and
            // clothes instances.
            ShopProduct[] Of(ProductCategory c) => Array.Find(lists, l => l.category == c).products;
            return new[]
            {
                new ShopCategoryContent { category = ShopCategoryType.weapons, items = Of(ProductCategory.Weapon) },
                new ShopCategoryContent { category = ShopCategoryType.clothes, items = Of(ProductCategory.Clothes) },
                new ShopCategoryContent { category = ShopCategoryType.bullets, items = Array.ConvertAll(Array.FindAll(Bullets(), b => b.type != BulletType.Base), BulletProduct) },
            };
        }

        static ShopProduct BulletProduct(Quasatec.Bullet bullet)
        {
            // Product turns Bullet_Electric into title key ID_BULLET_ELECTRIC, the same key the
            // bullet's own properties carry.
            var p = Product<ShopProduct_Bullet>("Bullet_" + bullet.type, PaymentType.MainCurrency, 800);
            p.bulletPref = bullet;
            return p;
        }

        // The rent managers' records: one per item that is not the default, each under its own prefs key.
        public static BulletRentManager.BulletRentInfo[] BulletRents() =>
            Array.ConvertAll(new[] { BulletType.Electric, BulletType.Fraction, BulletType.Carbon }, t => new BulletRentManager.BulletRentInfo { bulletType = t, prefsKey = "RENT_BULLET_" + t });

        /// <summary>
        /// Each key joins the prefix and the enum name, for example RENT_WEAPON_Bazooka. Every call
        /// builds new records.
        /// </summary>
        public static WeaponRentManager.WeaponRentInfo[] WeaponRents() =>
            Array.ConvertAll(new[] { WeaponSkinType.Crone, WeaponSkinType.GoldenRush, WeaponSkinType.LadiesMan, WeaponSkinType.Bazooka }, t => new WeaponRentManager.WeaponRentInfo { weaponType = t, prefsKey = "RENT_WEAPON_" + t });

        public static SkinRentManager.SkinRentInfo[] SkinRents()
        {
            var rents = new List<SkinRentManager.SkinRentInfo>();
            // Starts at DarkSauce and stops before NoBody, by value. Skins below DarkSauce get no
            // rent record. Keys look like RENT_SKIN_DarkSauce.
            for (var s = CharacterSkinType.DarkSauce; s < CharacterSkinType.NoBody; s++)
                rents.Add(new SkinRentManager.SkinRentInfo { skinType = s, prefsKey = "RENT_SKIN_" + s });
            return rents.ToArray();
        }
    }
}
