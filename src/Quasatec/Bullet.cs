/*
 * Drives one projectile through its life: firing it along a direction, flying inside the active
 * room's borders, damaging enemies it touches, and stopping so it falls and can be collected.
 * Awake caches the animator, BulletBehavior, ammo, damage and two abilities, and every per-frame
 * and border step is handed to that behavior. Shot and Stop switch the Rigidbody between a
 * kinematic flying setup and a free falling one. Hits and stops are announced through events, and
 * the save-me flow can revive the tank on a hit or end the game a second after a stop.
 */
namespace Quasatec
{
    using UnityEngine;

    using Quasatec.Enemies;

    public class Bullet : MonoBehaviour
    {
        public delegate void BulletStopHandler();
        public delegate void EnemyHittedHandler(Bullet bullet, Enemy enemy);
        public delegate void EnemyHittedHandlerNew(Bullet bullet, EnemyNew enemy);

        public event BulletStopHandler OnBulletStopped;
        public static event EnemyHittedHandler OnEnemyHitted;
        public static event EnemyHittedHandlerNew OnEnemyHittedNew;
        /// <summary>
        /// Assigned in Awake, so it points to the most recently awakened bullet.
        /// </summary>
        public static Bullet currentSetup;
        public const int BASE_DAMAGE = 100;

        public BulletType type;
        public BulletProperties properties;

        [Space(6)]
        public FX fxRicochet;
        public FX fxHit;
        public FX fxShot;

        [Space(6)]
        public AmmoProperties ammoProperties;

        public BulletAbilityType abilityFirst;
        public BulletAbilityType abilitySecond;

        protected BulletBehavior behavior;
        /// <summary>
        /// While flying, vertical position and rotation are locked; the falling setup locks only
        /// rotation, so the bullet can move in Y once stopped.
        /// </summary>
        protected RigidbodyConstraints flyRigidbodyConstraints =
            RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
        protected RigidbodyConstraints fallRigidbodyConstraints =
            RigidbodyConstraints.FreezeRotation;
        /// <summary>
        /// Scales the stop impulse; with speed 10 the bullet gets a forward impulse of magnitude 1.
        /// </summary>
        protected const float STOP_FORCE_POWER = 0.1f;

        public static Color transparentIconColor { get { return new Color(1, 1, 1, 0.25f); } }

        public bool isShooting { get; private set; }
        public bool isActive { get { return gameObject.activeInHierarchy; } }

        protected BulletAnimator animator { get; private set; }
        protected Ammo ammo { get; private set; }
        protected Damage damage { get; private set; }
        protected BulletAbility ability1 { get; private set; }
        protected BulletAbility ability2 { get; private set; }

        /// <summary>
        /// Runs on every activation, including the one inside Shot, so borders and room follow
        /// whichever room is active now; Awake runs first, so behavior already exists.
        /// </summary>
        protected virtual void OnEnable()
        {
            UpdateRoomBorders();
            behavior.UpdateCurrentRoom();
        }

        protected void UpdateRoomBorders()
        {
            var currentRoom = Room.activeRoom;

            if ( currentRoom )
            {
                // Borders are the room template shrunk by 1.6 on X and Z around a pivot shifted
                // half a unit; a width of 20 becomes 18.4, giving pivot.x ± 9.2. With no active
                // room the previous borders stay in place.
                var pivot = currentRoom.transform.position - new Vector3(1, 0, 1) * 0.5f;
                var size = currentRoom.TemplateSize;
                size.x -= 1.6f;
                size.z -= 1.6f;

                var xSize = size.x / 2;
                var zSize = size.z / 2;

                var bottomLeft = pivot + new Vector3(-xSize, 0, -zSize);
                var topRight = pivot + new Vector3(xSize, 0, zSize);

                behavior.SetBorders(topRight, bottomLeft);
            }
        }

        private void Awake()
        {
            CreateSingleton();
            Initialize();

            // Removed again in OnDestroy; while subscribed, the bullet hides whenever the player
            // enters a tunnel.
            Control.OnPlayerTunnelEnter += OnPlayerTunnelEnter;
        }

        private void CreateSingleton()
        {
            currentSetup = this;
        }

        /// <summary>
        /// Ammo and damage are cached once here, so hits use these instances rather than building
        /// new ones.
        /// </summary>
        protected virtual void Initialize()
        {
            animator = GetComponent<BulletAnimator>();
            GetSkinRotator().Initialize(transform);

            behavior = new BulletBehavior(this);
            ammo = GetAmmo();
            damage = DamageFactory.GetDamageClass(this);
            ability1 = GetAbility(1);
            ability2 = GetAbility(2);
        }

        /// <summary>
        /// Only ranks 1 and 2 map to abilities; any other rank yields null.
        /// </summary>
        private BulletAbility GetAbility(int rank)
        {
            switch ( rank )
            {
                case 1:
                    return BulletAbilityFactory.GetAbilityClass(this, abilityFirst);

                case 2:
                    return BulletAbilityFactory.GetAbilityClass(this, abilitySecond);

                default:
                    return null;
            }
        }

        public LayerMask GetWallMask()
        {
            var ricochetLayer = LayerMask.NameToLayer("RicochetElement");
            var wallLayer = LayerMask.NameToLayer("MainWall");

            // Builds a bitmask with one bit per layer, for ricochet elements and main walls.
            return (1 << ricochetLayer) | (1 << wallLayer);
        }

        public BulletSkinRotator GetSkinRotator()
        {
            return GetComponentInChildren<BulletSkinRotator>();
        }

        /// <summary>
        /// behavior is reset before activation, so the OnEnable triggered by Activate refreshes
        /// borders on a fresh state; the rigidbody is made kinematic so physics forces do not move
        /// it in flight.
        /// </summary>
        public virtual void Shot(Vector3 direction)
        {
            transform.forward = direction.normalized;
            isShooting = true;
            behavior.Reset();

            Activate();
            SetupFlyPhysic();
            PlayShotFX();
        }

        public void Activate()
        {
            gameObject.SetActive(true);
        }

        protected void SetupFlyPhysic()
        {
            var rigidbody = GetRigidbody();
            rigidbody.constraints = flyRigidbodyConstraints;
            rigidbody.isKinematic = true;
        }

        public Rigidbody GetRigidbody()
        {
            return GetComponent<Rigidbody>();
        }

        public void PlayShotFX()
        {
            fxShot.Play();
        }

        /// <summary>
        /// Clearing isShooting first makes OnTriggerEnter ignore enemies from now on. If a save-me
        /// shot was done, ReallyLose runs one second later; Invoke finds it by name, so renaming
        /// that method breaks the call.
        /// </summary>
        public void Stop()
        {
            isShooting = false;

            animator.PlayIdle();
            behavior.Stop();
            ActivateMagnet();
            SetupIdlePhysic();

            NotifyAboutBulletStopped();

            if ( SaveMeSystem.shotWasDone )
                Invoke("ReallyLose", 1.0f);
        }

        protected void ActivateMagnet()
        {
            GetComponent<MagnetBulletWorker>().Activate();
        }

        /// <summary>
        /// Velocity is zeroed before the impulse, so the resulting drift depends only on speed and
        /// STOP_FORCE_POWER, not on leftover motion.
        /// </summary>
        protected void SetupIdlePhysic()
        {
            var rigidbody = GetRigidbody();
            rigidbody.isKinematic = false;
            rigidbody.velocity = Vector3.zero;
            rigidbody.AddForce(transform.forward * properties.speed * STOP_FORCE_POWER, ForceMode.Impulse);
            rigidbody.constraints = fallRigidbodyConstraints;
        }

        protected void NotifyAboutBulletStopped()
        {
            // Skipped when no listener is subscribed.
            if ( OnBulletStopped != null )
                OnBulletStopped();
        }

        protected void ReallyLose()
        {
            SaveMeSystem.instance.SetActive(false);
            GameplayCanvas.instance.ShowPopupDefeatCompletely();
        }

        private void FixedUpdate()
        {
            behavior.FixedUpdate();
        }

        public void Deactivate()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Both enemy kinds are looked up in the parents; if one object carries both, the hit is
        /// handled twice.
        /// </summary>
        public virtual void OnTriggerEnter(Collider other)
        {
            if ( isShooting && other.CompareTag("Enemy") )
            {
                var enemy = other.GetComponentInParent<Enemy>();
                if ( enemy )
                    EnemyHitted(enemy);

                var enemyNew = other.GetComponentInParent<EnemyNew>();
                if ( enemyNew )
                    EnemyHitted(enemyNew);
            }
        }

        /// <summary>
        /// Listeners are told about the hit before damage is applied, then the save-me revival
        /// check runs.
        /// </summary>
        protected virtual void EnemyHitted(Enemy enemy)
        {
            PlayHitFX(enemy.transform.position);
            NotifyAboutHittedEnemy(enemy);

            enemy.Hit(damage.GetDamage(ammo), type);
            SaveMeSystemWork();
        }

        /// <summary>
        /// Same order as the other overload, but the bullet type is not passed to Hit.
        /// </summary>
        protected virtual void EnemyHitted(EnemyNew enemy)
        {
            PlayHitFX(enemy.transform.position);
            NotifyAboutHittedEnemy(enemy);

            enemy.Hit(damage.GetDamage(ammo));
            SaveMeSystemWork();
        }

        protected virtual void NotifyAboutHittedEnemy(Enemy enemy)
        {
            if ( OnEnemyHitted != null )
                OnEnemyHitted(this, enemy);
        }

        protected virtual void NotifyAboutHittedEnemy(EnemyNew enemy)
        {
            if ( OnEnemyHittedNew != null )
                OnEnemyHittedNew(this, enemy);
        }

        public void PlayHitFX(Vector3 position)
        {
            fxHit.Play(position);
        }

        protected void SaveMeSystemWork()
        {
            // Revival only happens while the save-me system is active; then each enemy hit calls
            // Rebirth on the player's tank.
            if ( !SaveMeSystem.isActive )
                return;

            Control.instance.Rebirth();
        }

        /// <summary>
        /// Ranks other than 1 and 2, and missing abilities, do nothing.
        /// </summary>
        protected void UseAbility(int rank, Enemy enemy = null)
        {
            switch ( rank )
            {
                case 1:
                    if ( ability1 != null ) ability1.Play(enemy);
                    break;

                case 2:
                    if ( ability2 != null ) ability2.Play(enemy);
                    break;
            }
        }

        /// <summary>
        /// Resets the animator on every deactivation, including tunnel entry.
        /// </summary>
        protected virtual void OnDisable()
        {
            animator.Reset();
        }

        protected virtual void OnDestroy()
        {
            Control.OnPlayerTunnelEnter -= OnPlayerTunnelEnter;
        }

        protected void OnPlayerTunnelEnter(Door fromDoor)
        {
            Deactivate();
        }

        public void PlayRicochetFX(Vector3 position)
        {
            fxRicochet.Play(position);
        }

        /// <summary>
        /// Builds new damage and ammo objects on each call, so it works without the fields cached
        /// in Initialize.
        /// </summary>
        public int GetDamage()
        {
            return DamageFactory.GetDamageClass(this).GetDamage(GetAmmo());
        }

        public int GetSecondaryDamage()
        {
            // Falls back to a fresh damage object before Initialize has run.
            if ( damage == null )
                return DamageFactory.GetDamageClass(this).GetSecondaryDamage(GetAmmo());

            return damage.GetSecondaryDamage(GetAmmo());
        }

        public void AddAmmo(int count)
        {
            GetAmmo().Add(count);
        }

        /// <summary>
        /// Asks the factory on every call; the ammo property keeps the instance taken in
        /// Initialize.
        /// </summary>
        public Ammo GetAmmo()
        {
            return AmmoFactory.GetAmmoClass(this);
        }

        public virtual int GetRank()
        {
            return GetAmmo().GetRank();
        }

        /// <summary>
        /// A rank of zero or below gives the bullet's own description; rank 1 or 2 gives that
        /// ability's text, and any other rank hits the null returned by GetAbility.
        /// </summary>
        public string GetDescription(int rank)
        {
            if ( rank <= 0 )
                return properties.GetDescription();
            else
                return GetAbility(rank).GetDescription();
        }

        public bool IsPurchased()
        {
            // A negative rank from the ammo means the bullet is not owned.
            return GetRank() >= 0;
        }

        public string GetTitle()
        {
            return properties.GetTitle();
        }

        public Sprite GetIcon()
        {
            return properties.icon;
        }

        /// <summary>
        /// Set in the inspector; title and description are stored as codes and resolved through
        /// LocalizationDictionary on each request, so they follow the current language.
        /// </summary>
        [System.Serializable]
        public class BulletProperties
        {
            public float distanceMax;

            public float speed = 1.0f;
            public int defaultDamage = 1;

            [Space(6)]
            public Sprite icon;
            public string titleCode;
            public string descCode;

            public string GetDescription()
            {
                return LocalizationDictionary.GetWords(descCode);
            }

            public string GetTitle()
            {
                return LocalizationDictionary.GetWords(titleCode);
            }
        }
    }
}
