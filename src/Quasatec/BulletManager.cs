/*
 * Persistent singleton that owns two live bullet instances cloned from the prefab of the selected
 * type, and remembers that type in PlayerPrefs. Start, which also reruns after each scene load,
 * loads the saved type, falls back to Base when the saved one is neither purchased nor rented, and
 * rebuilds the bullets, which raises the static OnBulletChanged event and rebinds UI pointers.
 * Ammo picked up during a run is kept in per-type session counters and moved into the prefabs'
 * ammo when the player leaves a level, or halved through SaveSessionHalf. Lookups throw when a
 * type has no prefab or session.
 */
using UnityEngine;
using System;
using Quasatec.UI;
using UnityEngine.SceneManagement;

namespace Quasatec
{
    public class BulletManager : MonoBehaviour
    {
        public static BulletManager instance { get; private set; }

        public Bullet[] bulletPrefs;
        private Bullet[] currentBullets;

        private AmmoInfoSession[] ammoInfoSession;

        private BulletType currentBulletType;
        private Transform bulletParent;
        private bool isInitialized = false;
        private const string PREF_KEY_BULLET_TYPE = "BULLET_TYPE";

        void Start() {
            // A second copy removes only this component, not its game object; the instance == this
            // test lets the scene-load rerun of Start pass.
            if (instance == null || instance == this) {
                CreateSingleton();
                Initialize ();
                Load ();
            } else {
                Destroy (this);
            }
        }

        private void CreateSingleton() {
            instance = this;
            DontDestroyOnLoad (gameObject);
        }

        private void Initialize() {
            // The guard keeps session counters from being recreated, and so emptied, when Start
            // reruns after a scene load.
            if (!isInitialized) {
                // Two slots, indexes 0 and 1, read by UpdatePointers as the two pointer targets.
                currentBullets = new Bullet[2]; //p1, p2
                ammoInfoSession = new AmmoInfoSession[bulletPrefs.Length];
                for (int i = 0; i < ammoInfoSession.Length; i++) {
                    ammoInfoSession [i] = new AmmoInfoSession (bulletPrefs [i].type);
                }
                isInitialized = true;
            }
        }

        private void Load() {
            // On first run the default BulletType value is stored so the parse below has a name to
            // read.
            if (!PlayerPrefs.HasKey (PREF_KEY_BULLET_TYPE)) {
                Save (default(BulletType));
            }
            string bulletTypeStr = PlayerPrefs.GetString (PREF_KEY_BULLET_TYPE);
            // Enum.Parse throws if the stored string names no BulletType member.
            currentBulletType = (BulletType)Enum.Parse(typeof(BulletType), bulletTypeStr);
            if (currentBulletType != BulletType.Base) {
                // Types other than Base survive only if purchased or rented; otherwise Base is
                // saved instead.
                if (!FindBulletOfType (currentBulletType).IsPurchased () && !BulletRentManager.instance.IsRented (currentBulletType)) {
                    Debug.Log ("Bullet is not purchased. Reset to Base type");
                    currentBulletType = BulletType.Base;
                    Save (currentBulletType);
                }
            }
            UpdateBulletsToNew (currentBulletType);
        }

        private void Save(BulletType newBulletType) {
            PlayerPrefs.SetString (PREF_KEY_BULLET_TYPE, newBulletType.ToString ());
        }

        private void CreateBullets (BulletType type) {
            // Both slots get inactive clones of the same prefab under the shared parent; listeners
            // are notified only after currentBulletType is updated.
            CheckBulletParent ();
            Bullet currentBulletPref = GetBulletPrefByType (type);
            for (int i = 0; i < currentBullets.Length; i++) {
                currentBullets [i] = Instantiate(currentBulletPref, bulletParent);
                currentBullets [i].gameObject.SetActive (false);
            }
            currentBulletType = type;
            NotifyAboutNewBullet (currentBulletType);
        }

        // get the bullet of type for purchasing
        public Bullet GetBulletPrefByType(BulletType type) {
            // Returns the first prefab of the type; if none, logs an error and retries once with
            // the default type, throwing when even that is absent.
            foreach (Bullet b in bulletPrefs) {
                if (b.type == type) {
                    return b;
                }
            }
            Debug.LogError ("There is no bullets of type: " + type);
            if (type == default(BulletType)) {
                throw new Exception ("There is no BASE bullet in prefabs list");
            }
            try {
                return GetBulletPrefByType(default(BulletType));
            } catch (Exception) {
                throw new Exception ("There is no BASE bullet in prefabs list");
            }
        }

        private void CheckBulletParent() {
            if (bulletParent == null) {
                // Created lazily and not marked DontDestroyOnLoad, so it can vanish on a scene
                // change and is recreated on the next rebuild.
                bulletParent = new GameObject ("BulletsParent").transform;
            }
        }

        #region Notification
        public delegate void BulletChanged(BulletType newBullet);
        public static event BulletChanged OnBulletChanged;

        private void NotifyAboutNewBullet(BulletType type) {
            if (OnBulletChanged != null) {
                OnBulletChanged (type);
            }
        }
        #endregion

        #region Update all bullets
        private void DestroyBullets() {
            if (currentBullets != null) {
                foreach (Bullet b in currentBullets) {
                    if (b != null) {
                        Destroy (b.gameObject);
                    }
                }
            }
        }

        public void UpdateBulletsToNew(BulletType newBulletType) {
            // Only a ranked (rank 0 or above) or rented type replaces the bullets; the old pair is
            // destroyed first, then new ones are built, pointed at and saved.
            if (CanCreateNewBullets (newBulletType)) {
                DestroyBullets ();
                CreateBullets (newBulletType);
                UpdatePointers ();
                Save (newBulletType);
            }
        }

        private void UpdatePointers() {
            // Skipped until the pointer UI exists, so pointers stay unbound until the next
            // rebuild.
            if (UIBulletPointers.isInitialized) {
                UIBulletPointers.instance.Setup (currentBullets [0].transform, currentBullets [1].transform);
            }
        }

        private bool CanCreateNewBullets(BulletType newBulletType) {
            // FindBulletOfType throws for an unknown type rather than returning false.
            return FindBulletOfType (newBulletType).GetRank () >= 0 || BulletRentManager.instance.IsRented (newBulletType);
        }
        #endregion

        private Bullet FindBulletOfType(BulletType typeForSearch) {
            foreach (Bullet b in bulletPrefs) {
                if (b.type == typeForSearch) {
                    return b;
                }
            }
            throw new Exception ("Can not find bullet in bullet manager: " + typeForSearch);
        }

        public int GetBulletDamage(BulletType bulletType) {
            Bullet bullet = GetBulletPrefByType (bulletType);
            if (bullet != null) {
                return bullet.GetDamage ();
            }
            return 0;
        }

        public int GetBulletSecondaryDamage(BulletType bulletType) {
            Bullet bullet = GetBulletPrefByType (bulletType);
            if (bullet != null) {
                return bullet.GetSecondaryDamage ();
            }
            return 0;
        }

        #region Session
        public void AddAmmoSession(BulletType bulletType, int count, bool testMode = false) {
            // Counts go to the session only; they reach the prefab's ammo through SaveSession or
            // SaveSessionHalf. FindAmmoInfoSession throws for an unknown type.
            AmmoInfoSession ammoSession = FindAmmoInfoSession (bulletType);
            if (ammoSession != null) {
                if (CanAddAmmo (bulletType, testMode)) {
                    ammoSession.Add (count);
                }
            }
        }

        public void AddAmmo(BulletType bulletType, int count) {
            GetBulletPrefByType (bulletType).AddAmmo (count);
        }

        private bool CanAddAmmo(BulletType bulletType, bool testMode) {
            // In test mode ammo is refused while the type still has unused ammo, e.g. notUsedCount
            // 3 blocks the add and 0 allows it.
            if (testMode && GetBulletPrefByType (bulletType).GetAmmo ().notUsedCount > 0)
                return false;
            return true;
        }
        private AmmoInfoSession FindAmmoInfoSession(BulletType bulletType) {
            foreach (AmmoInfoSession ammoInfo in ammoInfoSession) {
                if (ammoInfo.bulletType == bulletType) {
                    return ammoInfo;
                }
            }
            throw new Exception ("There is no ammo info session of bullet type: " + bulletType);
        }

        public int GetAmmoSessionCount(BulletType bulletType) {
            return FindAmmoInfoSession (bulletType).count;
        }

        public void SaveSession() {
            foreach (AmmoInfoSession ammoInfo in ammoInfoSession) {
                // Moves each session count into the prefab's ammo and zeroes it, so a second call
                // adds nothing.
                GetBulletPrefByType (ammoInfo.bulletType).AddAmmo (ammoInfo.count);
                ammoInfo.Reset ();
            }
            Debug.Log ("Session ammo saved");
        }

        public void SaveSessionHalf() {
            foreach (AmmoInfoSession ammoInfo in ammoInfoSession) {
                Bullet targetBullet = GetBulletPrefByType (ammoInfo.bulletType);
                // Integer halving drops the odd unit: 7 collected adds 3, yet the whole count is
                // reset.
                int ammoCount = ammoInfo.count / 2;
                targetBullet.AddAmmo (ammoCount);
                ammoInfo.Reset ();
            }
        }

        /// <summary>
        /// Per-type counter of ammo picked up in the current session, one per prefab, built in
        /// Initialize.
        /// </summary>
        private class AmmoInfoSession {
            public BulletType bulletType;
            public int count;

            public AmmoInfoSession(BulletType _bulletType) {
                bulletType = _bulletType;
                count = 0;
            }

            public void Add(int ammoCount) {
                count += ammoCount;
                Debug.Log ("Added to session: " + ammoCount + ", total session: " + count + ", bulletType = " + bulletType);
            }

            public void Reset() {
                count = 0;
            }
        }
        #endregion

        #region Temporary
        [ContextMenu ("Clean all info")]
        public void CleanInfo() {
            // Editor context-menu action that clears stored ammo info on every prefab.
            foreach (Bullet b in bulletPrefs) {
                b.GetAmmo ().Clean ();
            }
            Debug.Log ("Info about bullets was cleaned");
        }
        #endregion

        #region Events subscribe
        void OnEnable() {
            ExitRoom.OnPlayerExitLevel += ExitRoom_OnPlayerExitLevel;
            // sceneLoaded is removed only in OnDestroy, so a disabled manager still reruns Start
            // after scene loads.
            SceneManager.sceneLoaded += SceneManager_sceneLoaded;
            Control.OnPlayerTunnelExit += PlayerExitedFromTunel;
        }

        private void ExitRoom_OnPlayerExitLevel(bool bossFloor) {
            // Leaving a level, boss floor or not, banks the full session ammo.
            SaveSession ();
        }

        private void SceneManager_sceneLoaded(UnityEngine.SceneManagement.Scene arg0, UnityEngine.SceneManagement.LoadSceneMode arg1) {
            Start ();
        }

        private void PlayerExitedFromTunel (Door obj) {
            DeactivateBullets ();
        }

        public void DeactivateBullets() {
            // Expects both slots filled; runs when the player leaves through a tunnel.
            foreach (Bullet b in currentBullets) {
                b.Deactivate ();
            }
        }

        void OnDisable() {
            ExitRoom.OnPlayerExitLevel -= ExitRoom_OnPlayerExitLevel;
            Control.OnPlayerTunnelExit -= PlayerExitedFromTunel;
        }

        void OnDestroy() {
            SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
        }
        #endregion

        public Bullet GetAvailable() {
            // Returns the first inactive slot, or null when both bullets are in flight.
            foreach (Bullet b in currentBullets) {
                if (!b.isActive)
                    return b;
            }
            return null;
        }

        public int GetAvailableCount() {
            int count = 0;
            foreach (Bullet b in currentBullets) {
                // Destroyed or empty slots are not counted.
                if (b != null && !b.isActive) {
                    count++;
                }
            }
            return count;
        }

        public void UpdateBulletsToNew(BulletType newBulletType, bool secretly) {
            // The secret path only saves the type for the next Load, without rebuilding or the
            // rank and rent check; the other path goes through the normal rebuild.
            if (secretly) {
                if (FindBulletOfType(newBulletType)) {
                    Save (newBulletType);
                    Debug.Log ("BulletManager. New bullet setupped secretly: " + newBulletType);
                }
            } else {
                UpdateBulletsToNew (newBulletType);
                Debug.Log ("BulletManager. New bullet setupped by editor: " + newBulletType);
            }
        }

        public bool AnyAmmoAvailable() {
            // True if any prefab, not only the selected one, has unused ammo; polled by the
            // workbench marker.
            foreach (Bullet b in bulletPrefs) {
                int getCount = b.GetAmmo().notUsedCount;
                if (getCount > 0) {
                    return true;
                }
            }
            return false;
        }
    }
}
