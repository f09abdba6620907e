// The enemies as their prefabs hold them, made in code: one per enemy class, each with its hit box (tag Enemy), solid
// collider, muzzle, player radar, life bar, sound, kill reward and, in a room, RoomObj + EnemyLevelConfig; the
// animators whose events the code waits for; the bullets, the tank's mine, the boss life bar and which kinds each
// floor spawns. The boss is in EnemyAssets.cs.
using System;
using System.Collections.Generic;
using Quasatec.Enemies;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Assets
    {
        // The room prefabs by kind: the 'E' tile spawns one of them where the floor's config lists its kind.
        public static readonly Dictionary<EnemyType, RoomObj> enemies = new Dictionary<EnemyType, RoomObj>();

        // Which kinds each floor spawns (one of each where a tile picks it), by the config's start level and floor.
        static readonly Dictionary<(int, int), EnemyType[]> floorEnemies = new Dictionary<(int, int), EnemyType[]>
        {
            // Keys are (start level, floor). A pair not listed here, such as (2, 1), makes the
            // indexer in FloorEnemies throw KeyNotFoundException.
            [(1, 1)] = new[] { EnemyType.AngryBrain, EnemyType.Slowboat, EnemyType.Chest },
            [(1, 2)] = new[] { EnemyType.AngryBrain, EnemyType.Sweety, EnemyType.Turret, EnemyType.Chest },
            [(1, 3)] = new[] { EnemyType.Slowboat, EnemyType.Sweety, EnemyType.SadSlug, EnemyType.Tank, EnemyType.Chest },
            [(4, 1)] = new[] { EnemyType.AngryBrain, EnemyType.Slytherin, EnemyType.Unicorn, EnemyType.Chest },
            [(4, 2)] = new[] { EnemyType.Sweety, EnemyType.Tank, EnemyType.Mimicry, EnemyType.Turret, EnemyType.Chest },
            [(4, 3)] = new[] { EnemyType.Slowboat, EnemyType.Slytherin, EnemyType.Unicorn, EnemyType.SadSlug, EnemyType.Mimicry },
            [(8, 1)] = new[] { EnemyType.AngryBrain, EnemyType.Slowboat, EnemyType.Sweety, EnemyType.Slytherin, EnemyType.Turret },
            [(8, 2)] = new[] { EnemyType.Tank, EnemyType.Unicorn, EnemyType.Mimicry, EnemyType.SadSlug, EnemyType.Sweety, EnemyType.Chest },
            [(8, 3)] = new[] { EnemyType.Slytherin, EnemyType.Tank, EnemyType.Unicorn, EnemyType.Mimicry, EnemyType.SadSlug, EnemyType.Turret },
        };

        public static List<EnemyTypeConfig> FloorEnemies(int startLevel, int floor)
        {
            // Each call builds a new list with amount 1 for each kind. For example,
            // FloorEnemies(1, 1) gives three configs: AngryBrain, Slowboat and Chest.
            return new List<EnemyTypeConfig>(Array.ConvertAll(floorEnemies[(startLevel, floor)], t => new EnemyTypeConfig { type = t, amount = 1 }));
        }

        /// <summary>
        /// Model reads this for every corpse, and EnemyTile sets it before making any room prefab.
        /// EnemyTile must therefore run before any enemy is built.
        /// </summary>
        static RuntimeAnimatorController corpseAnimator;

        // The 'E' tile: every kind's room prefab, in EnemyType order.
        static SpawnerTile EnemyTile()
        {
            corpseAnimator = new RuntimeAnimatorController("Corpse");
            corpseAnimator.AddState("dying", 0.5f);
            corpseAnimator.AddState("dead", 1f, loop: true, boolName: "already_dead");
            // Clearing first lets a later call rebuild the room prefabs without leaving entries
            // from an earlier scene.
            enemies.Clear();
            foreach (EnemyType type in Enum.GetValues(typeof(EnemyType)))
                enemies[type] = Scenes.Prefab(() => Enemy(type, true).GetComponent<RoomObj>());
            var tile = Tile<SpawnerTile>("EnemyTile", null);
            tile.labObjsToSpawn = new List<RoomObj>(enemies.Values).ToArray();
            // The room can place one of the listed prefabs anywhere within a 2 by 2 area around
            // the tile.
            tile.spawnAreaSize = new Vector3(2, 2, 0);
            return tile;
        }

        public static Component Enemy(EnemyType type, bool inRoom)
        {
            switch (type)
            {
                case EnemyType.AngryBrain: return AngryBrain(inRoom);
                case EnemyType.Slowboat: return Slowboat(inRoom);
                case EnemyType.Sweety: return Sweety(inRoom);
                case EnemyType.SadSlug: return SadSlug(inRoom);
                case EnemyType.Slytherin: return Slytherin(inRoom);
                case EnemyType.Tank: return Tank(inRoom);
                case EnemyType.Turret: return Turret(inRoom);
                case EnemyType.Unicorn: return Unicorn(inRoom);
                case EnemyType.Mimicry: return Mimicry(inRoom);
                case EnemyType.Chest: return Chest(inRoom);
                // Any EnemyType without its own case, Snuppy among them, is built as a Snuppy.
                default: return Snuppy(inRoom);
            }
        }

        // ---- parts every enemy has ----

        static void Body(GameObject g, bool moves)
        {
            g.layer = Scenes.EnemyLayer;
            // Still enemies (turret, chest) get no rigidbody. A moving one floats without gravity
            // with its height and rotation frozen, so it slides on the floor plane only.
            if (!moves) return;
            var rb = g.AddComponent<Rigidbody>();
            rb.useGravity = false;
            rb.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
        }

        // The hit box the player's bullets and radars look for (tag Enemy) and the solid collider.
        static (Collider hit, Collider solid) Colliders(GameObject g)
        {
            // The hit box is wider than the solid (1.1 against 0.8), and both are centred 0.5
            // above the root.
            var hit = Scenes.Box(g.transform, "HitBox", g.transform.position + new Vector3(0, 0.5f, 0), new Vector3(1.1f, 1, 1.1f), Scenes.EnemyLayer, true);
            hit.tag = "Enemy";
            // On the Default layer: Enemy.GetNearestEnemies finds one collider (the hit box) per enemy on the Enemy layer.
            var solid = Scenes.Box(g.transform, "Solid", g.transform.position + new Vector3(0, 0.5f, 0), new Vector3(0.8f, 1, 0.8f), 0);
            return (hit, solid);
        }

        /// <summary>
        /// The room gets both colliders through cols, and EnemyLevelConfig records the kind.
        /// </summary>
        static void InRoom(GameObject g, RoomObjType type, EnemyType kind, params Collider[] cols)
        {
            var obj = g.AddComponent<RoomObj>();
            obj.type = type;
            obj.cols = cols;
            g.AddComponent<EnemyLevelConfig>().type = kind;
        }

        // An enemy: its body (a rigidbody the room wakes, if it moves), colliders (its hit box hurts the player on contact
        // if it rams), muzzle, life bar, sound source, kill reward and rebirth FX.
        static T Body<T>(string name, EnemyType type, bool inRoom, float speed = 2f, bool moves = true, bool contact = false) where T : Enemy
        {
            var g = Scenes.Go(name);
            Body(g, moves);
            var enemy = g.AddComponent<T>();
            enemy.speed = speed;
            (enemy.hitBoxCollider, enemy.solidCollider) = Colliders(g);
            var hitBox = enemy.hitBoxCollider.gameObject.AddComponent<HitBoxEnemy>();
            hitBox.baseEnemy = enemy;
            // Only Unicorn and Mimicry pass contact true, so only their hit boxes hurt the player
            // on touch.
            hitBox.damageToPlayer = contact;
            enemy.muzzleTransform = Child(g.transform, "Muzzle", new Vector3(0, 0.5f, 0));
            enemy.lifeBar = Scenes.Go("LifeBar", g.transform).AddComponent<MobLifeBar>();
            enemy.lifeBar.lifeBarSlider = enemy.lifeBar.gameObject.AddComponent<Slider>();
            // The life bar starts hidden.
            enemy.lifeBar.gameObject.SetActive(false);
            Scenes.Go("SFX", g.transform).AddComponent<EnemySFX>();
            enemy.rebirthFX = Fx("RebirthFX");
            var reward = g.AddComponent<KillReward>();
            reward.wallMask = LayerMask.GetMask("MainWall");
            // Every enemy shares the one cached array from KillRewards, and it drops its rewards
            // clear of MainWall.
            reward.killProps = KillRewards();
            // Only room copies get RoomObj and EnemyLevelConfig; enemies built with inRoom false
            // have neither.
            if (inRoom) InRoom(g, RoomObjType.enemy, type, enemy.hitBoxCollider, enemy.solidCollider);
            return enemy;
        }

        static Transform Child(Transform parent, string name, Vector3 localPosition)
        {
            var t = Scenes.Go(name, parent).transform;
            t.localPosition = localPosition;
            return t;
        }

        static PlayerRadar Radar(Component owner, float radius)
        {
            var g = Scenes.Go("PlayerRadar", owner.transform);
            // On the PlayerRadar layer this trigger meets only the Player layer, per the matrix in
            // Layers.
            g.layer = Scenes.PlayerRadarLayer;
            g.AddComponent<SphereCollider>().isTrigger = true;
            var radar = g.AddComponent<PlayerRadar>();
            radar.radius = radius;
            radar.playerMask = LayerMask.GetMask("Player");
            // Each cast is null when the owner is not of that type, so an Enemy owner fills
            // baseEnemy and an EnemyNew owner fills baseEnemyNew.
            radar.baseEnemy = owner as Enemy;
            radar.baseEnemyNew = owner as EnemyNew;
            return radar;
        }

        // A sphere on the enemy that finds the other enemies' hit boxes.
        static T EnemyRadar<T>(Enemy owner, float radius) where T : MonoBehaviour
        {
            var g = Scenes.Go("EnemyRadar", owner.transform);
            g.AddComponent<SphereCollider>().isTrigger = true;
            // The radar stays on the Default layer. Its fields are set by name as the class spells
            // them ("raduis"), and the owner field is picked by radar type: baseSweety for the
            // Sweety radar, baseSadSlug otherwise.
            var radar = g.AddComponent<T>();
            Scenes.Set(radar, "raduis", radius);
            Scenes.Set(radar, radar is EnemyRadarSweety ? "baseSweety" : "baseSadSlug", owner);
            return radar;
        }

        // An effect that goes away by itself.
        static GameObject Fx(string name)
        {
            return Scenes.Prefab(() =>
            {
                var g = Scenes.Go(name);
                g.AddComponent<ParticleSystem>();
                // The effect is switched off and destroyed after one second.
                var life = g.AddComponent<DeactivateAfterTime>();
                life.time = 1f;
                life.destroy = true;
                return g;
            });
        }

        static ParticleSystem FxParticles(string name) => Fx(name).GetComponent<ParticleSystem>();

        // A bullet that flies from the muzzle on the EnemyBullet layer (it meets only the player and the walls).
        static T Bullet<T>(string name, Action<T> setup = null) where T : EnemyBullet
        {
            return Scenes.Prefab(() =>
            {
                var g = Scenes.Go(name);
                g.layer = Scenes.EnemyBulletLayer;
                // A kinematic trigger body: the bullet moves itself and only reports overlaps with
                // the player and the walls.
                var rb = g.AddComponent<Rigidbody>();
                rb.isKinematic = true;
                rb.useGravity = false;
                var sphere = g.AddComponent<SphereCollider>();
                sphere.radius = 0.2f;
                sphere.isTrigger = true;
                var bullet = g.AddComponent<T>();
                bullet.speed = 7f;
                bullet.distance = 15f;
                bullet.damage = 1;
                // The defaults (speed 7, range 15, damage 1) are set first, so setup can override
                // any of them.
                setup?.Invoke(bullet);
                return bullet;
            });
        }

        static Animator Animated(GameObject g, RuntimeAnimatorController controller)
        {
            var anim = g.AddComponent<Animator>();
            anim.runtimeAnimatorController = controller;
            return anim;
        }

        // The model an animation control turns left and right, with the main animator (its object gets the animation
        // events) and the corpse's, shown on death.
        static T Model<T>(Enemy enemy, RuntimeAnimatorController controller, out GameObject main) where T : MobAnimControl
        {
            // The hierarchy is Model, then Main (the animator) and Corpse. The control's private
            // fields are set by name through Scenes.Set.
            var model = Scenes.Go("Model", enemy.transform);
            main = Scenes.Go("Main", model.transform);
            var control = model.AddComponent<T>();
            Scenes.Set(control, "baseEnemy", enemy);
            Scenes.Set(control, "mainAnim", Animated(main, controller));
            var corpse = Scenes.Go("Corpse", model.transform);
            // A tank takes the corpse object itself as deathFX and gets no corpse animator; every
            // other kind gets a corpse animator running the shared corpse controller.
            if (control is TankAnimController tank) tank.deathFX = corpse;
            else Scenes.Set(control, "deathAnim", Animated(corpse, corpseAnimator));
            return control;
        }

        // A walking mob's animator: idle, walk, attack and hit (each with its events), death.
        static RuntimeAnimatorController MobAnimator(string name, string attack, float attackLength, (float, string)[] attackEvents, params string[] hitEvents)
        {
            var c = new RuntimeAnimatorController(name);
            // Idle and walk both follow the walk bool. The attack state's trigger has the same
            // name as the state ("attack" or "cast"), and attack and hit go back to the default
            // state when they end.
            c.AddState("idle", 1f, loop: true, boolName: "walk", boolValue: false);
            c.AddState("walk", 0.6f, loop: true, boolName: "walk");
            var a = c.AddState(attack, attackLength, trigger: attack, next: AnimatorState.Default);
            foreach (var (time, function) in attackEvents) a.AddEvent(time, function);
            var hit = c.AddState("hit", 0.3f, trigger: "hit", next: AnimatorState.Default);
            // Every hit event fires at 0.3, the end of the 0.3-second hit clip.
            foreach (var function in hitEvents) hit.AddEvent(0.3f, function);
            c.AddState("death", 0.5f, trigger: "death");
            return c;
        }

        /// <summary>
        /// A property, so the mask is looked up again on each read.
        /// </summary>
        static int WallMask => LayerMask.GetMask("MainWall");

        // ---- the kinds ----

        static AngryBrain AngryBrain(bool inRoom)
        {
            var brain = Body<AngryBrain>("AngryBrain", EnemyType.AngryBrain, inRoom);
            brain.muzzle = brain.muzzleTransform;
            brain.bulletPref = Bullet<AngryBrainBullet>("AngryBrainBullet", b =>
            {
                b.spriteRenderer = Scenes.Go("Sprite", b.transform).AddComponent<SpriteRenderer>();
                b.sprites = new[] { Sprite("brain_bullet_1"), Sprite("brain_bullet_2") };
                b.rotationSpeed = 10f;
            });
            brain.playerRadar = Radar(brain, 8f);
            brain.minMoveDistance = 4f;
            brain.maxShotDistance = 12f;
            brain.randomWalkTime = 1.5f;
            brain.wallMask = WallMask;
            brain.deathSFX = Clip("brain_death");
            brain.hitSFX = Clip("brain_hit");
            brain.shotSFX = Clip("brain_shot");
            // The shot fires at 0.3 of the 0.5-second attack. DeathEvent is added to the death
            // state at its end, 0.5.
            var c = MobAnimator("AngryBrain", "attack", 0.5f, new[] { (0.3f, "ShotEvent") });
            c.Find("death").AddEvent(0.5f, "DeathEvent");
            var anim = Model<AngryBrainAnimControl>(brain, c, out var main);
            // The trigger goes on Main because the main animator's object receives the animation
            // events.
            var trigger = main.AddComponent<AngryBrainAnimTrigger>();
            trigger.baseController = brain;
            trigger.animControl = anim;
            brain.anim = anim;
            return brain;
        }

        // Its attack ends with ResetAttacking; a hit that cuts the attack short ends with it too.
        static Slowboat Slowboat(bool inRoom)
        {
            // It moves slower than the default of 2.
            var boat = Body<Slowboat>("Slowboat", EnemyType.Slowboat, inRoom, speed: 1.5f);
            boat.muzzle = boat.muzzleTransform;
            boat.bulletPref = Bullet<SlowboatBullet>("SlowboatBullet");
            boat.playerRadar = Radar(boat, 8f);
            boat.minMoveDistance = 4f;
            boat.maxShotDistance = 12f;
            boat.shootingPeriod = 2.5f;
            boat.randomWalkTime = 1.5f;
            boat.wallMask = WallMask;
            boat.deathSFX = Clip("slowboat_death");
            boat.shotSFX = Clip("slowboat_shot");
            var anim = Model<SlowboatAnimControl>(boat, MobAnimator("Slowboat", "attack", 0.6f, new[] { (0.3f, "Shot"), (0.6f, "ResetAttacking") }, "ResetAttacking"), out var main);
            // The death clip's length matches the 0.5-second death state in MobAnimator.
            anim.deathClip = new AnimationClip { name = "slowboat_death", length = 0.5f };
            main.AddComponent<SlowboatAnimTrigger>().slowboat = boat;
            boat.anim = anim;
            return boat;
        }

        static Sweety Sweety(bool inRoom)
        {
            var sweety = Body<Sweety>("Sweety", EnemyType.Sweety, inRoom);
            sweety.muzzle = sweety.muzzleTransform;
            sweety.bulletPref = Bullet<SweetyBullet>("SweetyBullet");
            sweety.playerRadar = Radar(sweety, 8f);
            sweety.maxShotDistance = 10f;
            sweety.minPlayerDistance = 5f;
            sweety.minEnemyDistance = 3f;
            // Its explosion hurts only the Player layer, within 3 units, for 2 damage.
            sweety.explosionVictim = LayerMask.GetMask("Player");
            sweety.explosionRadius = 3f;
            sweety.explosionDamage = 2;
            sweety.wallMask = WallMask;
            sweety.deathSFX = Clip("sweety_death");
            sweety.hitSFX = Clip("sweety_hit");
            sweety.shotSFX = Clip("sweety_shot");
            // The attack gets no events and the hit no events, so nothing in this controller calls
            // back into Sweety.
            var anim = Model<SweetyAnimControl>(sweety, MobAnimator("Sweety", "attack", 0.3f, new (float, string)[0]), out var main);
            main.AddComponent<SweetyAnimTrigger>();
            anim.deathParticles = Scenes.Go("DeathParticles", anim.transform);
            sweety.anim = anim;
            var weapon = Scenes.Go("Weapon", sweety.transform).AddComponent<SweetyWeapon>();
            weapon.characterModel = anim.transform;
            // The gun sprite turns on a pivot 0.5 up, and the weapon has its own muzzle at the
            // same height.
            weapon.gunRotatePivot = Child(weapon.transform, "Pivot", new Vector3(0, 0.5f, 0));
            weapon.gunSprite = Scenes.Go("Gun", weapon.gunRotatePivot).AddComponent<SpriteRenderer>();
            weapon.separateMuzzle = Child(weapon.transform, "WeaponMuzzle", new Vector3(0, 0.5f, 0));
            sweety.weapon = weapon;
            EnemyRadar<EnemyRadarSweety>(sweety, 6f);
            return sweety;
        }

        // Its cast revives (RebirthSkill) and ends (CastIsOver); a hit that cuts the cast short ends it too.
        static SadSlug SadSlug(bool inRoom)
        {
            // It gets no muzzle or bullet; its skill is reviving the dead within rebirthRadius.
            var slug = Body<SadSlug>("SadSlug", EnemyType.SadSlug, inRoom);
            slug.playerRadar = Radar(slug, 8f);
            slug.minWalkDistance = 2f;
            slug.maxWalkDistance = 4f;
            slug.minPlayerDistance = 4f;
            slug.stopCorpDistance = 1.2f;
            slug.rebirthRadius = 2.5f;
            slug.rebirthSFX = Clip("slug_rebirth");
            slug.deathSFX = Clip("slug_death");
            slug.hitSFX = Clip("slug_hit");
            var anim = Model<SadSlugAnimControl>(slug, MobAnimator("SadSlug", "cast", 1f, new[] { (0.6f, "RebirthSkill"), (1f, "CastIsOver") }, "CastIsOver"), out var main);
            main.AddComponent<SadSlugAnimTrigger>().baseEnemy = slug;
            slug.anim = anim;
            // Its enemy radar reaches 12, farther than its 8-unit player radar.
            EnemyRadar<EnemyRadarSadSlug>(slug, 12f);
            return slug;
        }

        // Its states are child objects switched by SetActive; its clips end with the events that move it on: the attack
        // shoots (ShotTrigger), a hit or a hiding takes it under (Disappeared, its colliders off), it comes up (Appeared).
        static Slytherin Slytherin(bool inRoom)
        {
            var snake = Body<Slytherin>("Slytherin", EnemyType.Slytherin, inRoom);
            snake.wallMask = WallMask;
            snake.muzzle = snake.muzzleTransform;
            snake.bulletPref = Bullet<SlytherinBullet>("SlytherinBullet");
            snake.playerRadar = Radar(snake, 8f);
            snake.deathSFX = Clip("slytherin_death");
            snake.hitSFX = Clip("slytherin_hit");
            // Each state is a child of the snake holding one SlytherinState component.
            T State<T>(string name) where T : SlytherinState => Scenes.Go(name, snake.transform).AddComponent<T>();
            snake.idleState = State<SlytherinState_Idle>("Idle");
            snake.walkingState = State<SlytherinState_Walking>("Walking");
            var shooting = State<SlytherinState_Shooting>("Shooting");
            shooting.shotSFX = Clip("slytherin_shot");
            snake.shootingState = shooting;
            snake.hideState = State<SlytherinState_Hiding>("Hiding");
            var under = State<SlytherinState_WalkingUnderground>("WalkingUnderground");
            under.moveUndegroundSFX = Clip("slytherin_underground");
            under.undgrnSpeed = 5f;
            under.minUndgrndDistance = 2f;
            under.maxUndgrndDistance = 4f;
            snake.walkingUndergroundState = under;
            snake.showingState = State<SlytherinState_Showing>("Showing");
            snake.restingState = State<SlytherinState_Resting>("Resting");

            var c = new RuntimeAnimatorController("Slytherin");
            c.AddState("idle", 1f, loop: true, boolName: "walk", boolValue: false);
            c.AddState("walk", 0.6f, loop: true, boolName: "walk");
            c.AddState("attack", 0.5f, trigger: "attack", next: AnimatorState.Default).AddEvent(0.25f, "ShotTrigger");
            // Hit and disappear both turn the triggers off at the start and call Disappeared at
            // the end. Appear turns them back on at 0.45, just before Appeared at 0.5.
            c.AddState("hit", 0.4f, trigger: "hit").AddEvent(0f, "DeactivateTriggers").AddEvent(0.4f, "Disappeared");
            c.AddState("disappear", 0.5f, trigger: "disappear").AddEvent(0f, "DeactivateTriggers").AddEvent(0.5f, "Disappeared");
            c.AddState("appear", 0.5f, trigger: "appear", next: AnimatorState.Default).AddEvent(0.45f, "ActivateTriggers").AddEvent(0.5f, "Appeared");
            c.AddState("death", 0.5f, trigger: "death");
            c.AddState("rebirth", 0.5f, trigger: "rebirth", next: AnimatorState.Default);
            var model = Scenes.Go("Model", snake.transform);
            var control = model.AddComponent<SlytherinAnimController>();
            // The animator sits on Model itself, where the trigger component below receives its
            // events.
            control.anim = Animated(model, c);
            control.baseEnemy = snake;
            control.mainSkin = Scenes.Go("MainSkin", model.transform);
            control.deathSkin = Scenes.Go("DeathSkin", model.transform);
            control.undrgrndFX = Scenes.Go("UndergroundFX", model.transform);
            // The underground effect starts hidden.
            control.undrgrndFX.SetActive(false);
            model.AddComponent<SlytherinAnimTrigger>().baseEnemy = snake;
            return snake;
        }

        // Its attack clip fires ShotNow (eight bullets); on death it throws mines.
        static Tank Tank(bool inRoom)
        {
            var tank = Body<Tank>("Tank", EnemyType.Tank, inRoom);
            tank.muzzle = tank.muzzleTransform;
            tank.bulletPref = Bullet<TankBullet>("TankBullet");
            tank.playerRadar = Radar(tank, 8f);
            tank.maxShotDistance = 12f;
            tank.minMoveDistance = 2f;
            tank.shootingPeriod = 3f;
            tank.maxMineDistance = 2.5f;
            tank.minWalkDistance = 2f;
            tank.maxWalkDistance = 5f;
            tank.wallMask = WallMask;
            // Mine builds the mine prefab used as minePref.
            tank.minePref = Mine();
            tank.deathSFX = Clip("tank_death");
            tank.hitSFX = Clip("tank_hit");
            // ShotNow fires at 0.4 of the 0.6-second attack, and the attack clip is given the same
            // 0.6 length.
            var anim = Model<TankAnimController>(tank, MobAnimator("Tank", "attack", 0.6f, new[] { (0.4f, "ShotNow") }), out var main);
            anim.attack = new AnimationClip { name = "tank_attack", length = 0.6f };
            // deathFX is the Corpse object, which Model set for tanks, hidden until death.
            anim.deathFX.SetActive(false);
            main.AddComponent<TankAnimTrigger>().tank = tank;
            tank.anim = anim;
            return tank;
        }

        // A mine slides to a stop, arms when the player steps on it and explodes a moment later.
        static TankMine Mine()
        {
            return Scenes.Prefab(() =>
            {
                var g = Scenes.Go("TankMine");
                var rb = g.AddComponent<Rigidbody>();
                rb.useGravity = false;
                // Drag 4 brakes the mine after it is thrown with a power between 3 and 6.
                rb.drag = 4f;
                rb.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
                var sphere = g.AddComponent<SphereCollider>();
                sphere.isTrigger = true;
                sphere.center = new Vector3(0, 0.5f, 0);
                var c = new RuntimeAnimatorController("TankMine");
                c.AddState("blink", 0.5f, loop: true);
                var mine = g.AddComponent<TankMine>();
                mine.anim = Animated(g, c);
                mine.damage = 1;
                mine.minPower = 3f;
                mine.maxPower = 6f;
                mine.activateDuration = 1f;
                mine.explosionRadius = 2.5f;
                // The explosion reaches both the Player and the Enemy layers, so it can hit
                // enemies as well.
                mine.playerMask = LayerMask.GetMask("Player", "Enemy");
                mine.wallMask = WallMask;
                mine.explosionFX = FxParticles("MineExplosionFX");
                mine.mineSFX = Clip("mine_armed");
                return mine;
            });
        }

        // It stands still: its animator wakes it (Handle_WokeUpTriggered) and fires each shot (Handle_ShootTriggered).
        public static Turret Turret(bool inRoom)
        {
            // With moves false it gets no rigidbody. Its radar reaches 12 and is not stored on the
            // turret.
            var turret = Body<Turret>("Turret", EnemyType.Turret, inRoom, moves: false);
            Radar(turret, 12f);
            var c = new RuntimeAnimatorController("Turret");
            c.AddState("sleep", 1f, loop: true);
            // The wake state, tied to the idle bool, plays for 0.5 seconds into awake. A shot
            // plays 0.3 seconds, fires at 0.15 and returns to awake.
            c.AddState("wake", 0.5f, boolName: "idle", next: "awake").AddEvent(0.5f, "Handle_WokeUpTriggered");
            c.AddState("awake", 1f, loop: true);
            c.AddState("shot", 0.3f, trigger: "shot", next: "awake").AddEvent(0.15f, "Handle_ShootTriggered");
            c.AddState("death", 0.5f, trigger: "death");
            c.AddState("already_dead", 0f, trigger: "already_dead");
            var body = Scenes.Go("Body", turret.transform);
            Animated(body, c);
            body.AddComponent<TurretAnimator>().fxDeathPref = FxParticles("TurretDeathFX");
            // The muzzle is raised to 0.6, above the 0.5 every enemy gets.
            turret.muzzleTransform.localPosition = new Vector3(0, 0.6f, 0);
            // These private fields are set by name through Scenes.Set.
            Scenes.Set(turret, "separateMuzzleTransform", turret.muzzleTransform);
            Scenes.Set(turret, "bodyMuzzleTransform", body.transform);
            Scenes.Set(turret, "laser", Scenes.Go("Laser", turret.transform));
            turret.properties = new TurretProperties();
            turret.shotProperties = new ShotBehavior.ShotProperties { bulletPref = Bullet<EnemyBullet>("TurretBullet"), muzzle = turret.muzzleTransform };
            var turretSFX = new TurretSFX { wakeUpSFX = Clip("turret_wake"), shotSFX = Clip("turret_shot"), deathSFX = Clip("turret_death") };
            // The true argument includes inactive children, so the EnemySFX on the SFX child is
            // found even when that child is off.
            Scenes.Set(turretSFX, "enemySFX", turret.gameObject.GetComponentInChildren<EnemySFX>(true));
            Scenes.Set(turret, "turretSFX", turretSFX);
            return turret;
        }

        // It rams: its hit box hurts the player; a wall stops its run.
        static Unicorn Unicorn(bool inRoom)
        {
            var unicorn = Body<Unicorn>("Unicorn", EnemyType.Unicorn, inRoom, contact: true);
            Radar(unicorn, 9f);
            unicorn.wallMask = WallMask;
            unicorn.brakingSpeed = 2f;
            unicorn.walkSpeed = 2f;
            // Unicorn uses its own walk and run speeds; Body's default speed of 2 is left as is.
            unicorn.runSpeed = 8f;
            var c = new RuntimeAnimatorController("Unicorn");
            c.AddState("idle", 1f, loop: true, trigger: "idle");
            foreach (var state in new[] { "aggressive", "run", "braking", "walk" })
                c.AddState(state, 0.5f, loop: true, trigger: state);
            c.AddState("hit", 0.3f, trigger: "hit", next: "idle");
            // Reset is zero-length and goes straight back to idle.
            c.AddState("reset", 0f, trigger: "reset", next: "idle");
            c.AddState("death", 0.5f, trigger: "death");
            c.AddState("already_dead", 0f, trigger: "already_dead");
            var model = Scenes.Go("Model", unicorn.transform);
            Animated(model, c);
            model.AddComponent<UnicornAnimator>().deathFX = Scenes.Go("DeathFX", model.transform).AddComponent<ParticleSystem>();
            // UnicornSFX is added next to EnemySFX on the SFX child.
            var sfx = unicorn.gameObject.GetComponentInChildren<EnemySFX>(true).gameObject.AddComponent<UnicornSFX>();
            foreach (var clip in new[] { "runSFX", "aggressiveSFX", "brakingSFX", "deathSFX" })
                Scenes.Set(sfx, clip, Clip("unicorn_" + clip.Replace("SFX", "")));
            return unicorn;
        }

        // It lies in wait, then runs at the player; its hit box hurts the player and throws it back.
        static Mimicry Mimicry(bool inRoom)
        {
            // It moves at 8, four times the default of 2, and it hurts on contact.
            var mimicry = Body<Mimicry>("Mimicry", EnemyType.Mimicry, inRoom, speed: 8f, contact: true);
            mimicry.lifes = 200;
            mimicry.runDistance = 6f;
            mimicry.playerRadar = Radar(mimicry, 6f);
            mimicry.wallMask = WallMask;
            // Its model is a bare child object.
            mimicry.testModel = Scenes.Go("Model", mimicry.transform);
            return mimicry;
        }

        // A chest in the room: it takes no hits and has no life to lose.
        static ChestDestroyable Chest(bool inRoom)
        {
            // Still, so it gets no rigidbody, but it gets the same colliders, radar-free body and
            // kill reward as the others.
            var chest = Body<ChestDestroyable>("Chest", EnemyType.Chest, inRoom, moves: false);
            chest.lifes = 0;
            return chest;
        }

        // A boss (EnemyNew) whose attacks its code leaves empty: it wakes, takes a hit and dies.
        static Snuppy Snuppy(bool inRoom)
        {
            // Built without Body<T>, it has no HitBoxEnemy, muzzle, life bar, SFX or kill reward.
            // It only gets the rigidbody, the two colliders and a radar.
            var g = Scenes.Go("Snuppy");
            Body(g, true);
            var c = new RuntimeAnimatorController("Snuppy");
            c.AddState("idle", 1f, loop: true);
            c.AddState("appearance", 0.5f, trigger: "appearance", next: "idle").AddEvent(0.5f, "Event_AppearanceComplete");
            foreach (var attack in new[] { "line_attack", "ring_attack", "sector_attack" })
                c.AddState(attack, 0.5f, trigger: attack, next: "idle").AddEvent(0.25f, "Event_ShotTriggered");
            c.AddState("death", 0.5f, trigger: "death").AddEvent(0.5f, "Event_DeathComplete");
            // The animator is on the root, so its events reach SnuppyAnimator and Snuppy on that
            // same object.
            Animated(g, c);
            g.AddComponent<SnuppyAnimator>();
            var snuppy = g.AddComponent<Snuppy>();
            var (hit, solid) = Colliders(g);
            Radar(snuppy, 8f);
            // It is registered under EnemyType.Snuppy with both colliders, like the other room
            // enemies.
            if (inRoom) InRoom(g, RoomObjType.enemy, EnemyType.Snuppy, hit, solid);
            return snuppy;
        }
    }

    public static partial class Scenes
    {
        // The boss's life bar: hidden until the boss sees the player.
        static void BossLifesBar()
        {
            var bar = Go("BossLifesBar").AddComponent<BossLifesBar>();
            // The slider is on the bar's own object.
            bar.lifeBar = bar.gameObject.AddComponent<Slider>();
        }
    }
}
