/*
 * Subscribes to an enemy's death event, for the old or the new enemy type depending on which
 * initializer is called. On death it asks the ammo manager to spawn pickups at this position, then
 * removes itself.
 */
using UnityEngine;
using Quasatec.Enemies;

namespace Quasatec {

    public class CollectableAmmoSpawnerOnDeath : MonoBehaviour {

        public void InitializeOld() {
            
            GetComponent<Enemy>().OnDeath += Enemy_OnDeath;
        }

        public void InitializeNew() {
            GetComponent<EnemyNew>().OnDead += EnemyNew_OnDeath;
        }

        private void Enemy_OnDeath(Enemy enemy) {
            // The handler unsubscribes before spawning, so a repeated death event cannot spawn a
            // second time through it.
            enemy.OnDeath -= Enemy_OnDeath;
            SpawnAmmo();
        }

        private void EnemyNew_OnDeath(EnemyNew enemy) {
            enemy.OnDead -= EnemyNew_OnDeath;
            SpawnAmmo();
        }

        private void SpawnAmmo() {
            // When no manager exists, spawning is skipped but the component is still removed.
            if (CollectableAmmoManager.isInitialized) {
                CollectableAmmoManager.instance.SpawnCollectableAmmo(transform.position);
            }
            Destroy(this);
        }
        
    }

}
