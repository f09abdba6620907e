/*
 * Persistent singleton that owns the drop configuration asset and forwards game events to it. A
 * setting change selects that setting's chance set, and entering a room that is not clear raises
 * the chances. Spawn requests go through SpawnCollectableAmmo. A duplicate instance destroys its
 * own GameObject, and only the surviving instance initializes the asset and subscribes to events.
 */
using UnityEngine;

namespace Quasatec {

    public class CollectableAmmoManager : MonoBehaviour {

        public static CollectableAmmoManager instance { get; private set; }
        public static bool isInitialized => instance != null;

        public CollectableAmmoProperties propertiesTemplate;
        
        private void Awake() {
            CreateSingleton();
            Initialize();
        }

        private void CreateSingleton() {
            // Destroy takes effect at the end of the frame, so Awake still calls Initialize on a
            // duplicate; the instance check there keeps the duplicate from subscribing.
            if (instance != null) {
                Destroy(gameObject);
            }
            else {
                instance = this;
                DontDestroyOnLoad(gameObject);
            }
        }

        private void Initialize() {
            if (instance == this) {
                propertiesTemplate.Initialize();
                Setting.OnSettingChanged += UpdateSetting;
                Room.OnRoomEntered += OnRoomEntered;
            }
        }

        public void UpdateSetting(LevelSetting newSetting) {
            propertiesTemplate.UpdateProperties(newSetting);
        }

        private void OnRoomEntered(Room room, bool isClear) {
            if (!isClear) {
                propertiesTemplate.IncreaseChancesForTheNextRoom();
            }
        }

        public void ForceReset() {
            propertiesTemplate.ForceReset();
        }

        public void SpawnCollectableAmmo(Vector3 position) {
            // The integer Random.Range excludes its upper bound, so a spawn asks for 1 or 2
            // pickups.
            int count = Random.Range(1, 3);
            propertiesTemplate.SpawnCollectableAmmo(position, count);
        }

        private void OnDestroy() {
            Setting.OnSettingChanged -= UpdateSetting;
            Room.OnRoomEntered -= OnRoomEntered;
        }

        public BulletType[] GetCurrentSettingBulletTypes() {
            return propertiesTemplate.GetSettingBulletsList();
        }
        
    }

}
