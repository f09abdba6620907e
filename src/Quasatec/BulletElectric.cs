/*
 * Electric bullet behaviour and the pooled lightning visuals it draws. On a hit, BulletElectric
 * chooses by rank and chance rolls between the second ability, the first ability and a chain that
 * damages up to two nearby enemies. The chain asks its BulletElectricLightnings instance to draw
 * bolts from the hit enemy to those enemies. The pool treats a bolt in ManualMode as idle: Play
 * takes bolts out of ManualMode, and a coroutine puts them back after a random duration.
 */
using System.Collections;
using System.Collections.Generic;
using DigitalRuby.LightningBolt;
using UnityEngine;
using ZenroTia;
using Random = UnityEngine.Random;

namespace Quasatec {

    /// <summary>
    /// Pool of lightning bolts parented to this object. ManualMode true marks a bolt as idle and
    /// reusable; false marks it as in use.
    /// </summary>
    public class BulletElectricLightnings : MonoBehaviour {

        public LightningBoltScript lightningPref;

        [Space(6)]
        public float durationMin;
        public float durationMax;

        private List<LightningBoltScript> lightningsPool;

        private void Awake() {
            InitLightnings();
        }

        private void InitLightnings() {
            lightningsPool = new List<LightningBoltScript>();
            // Five bolts are built up front; GetAvailableLightnings creates more when a Play call
            // needs more idle ones than exist.
            CreateLightnings(5);
        }

        private void CreateLightnings(int count) {
            for (int i = 0; i < count; i++) {
                LightningBoltScript script = Instantiate(lightningPref, transform);
                // New bolts start idle so GetAvailableLightnings can hand them out.
                script.ManualMode = true;
                lightningsPool.Add(script);
            }
        }

        public void Play(Transform startPoint, Enemy[] enemies) {

            // A bolt is reserved for every slot, but only non-null enemies get theirs activated.
            // The whole reserved list still goes to the coroutine, which later sets all of them
            // idle.
            if (enemies != null && enemies.Length > 0) {
                List<LightningBoltScript> availableLightnings = GetAvailableLightnings(enemies.Length);
                for (int i = 0; i < enemies.Length; i++) {
                    if (enemies[i] != null) {
                        availableLightnings[i].StartObject = startPoint.gameObject;
                        availableLightnings[i].EndObject = enemies[i].gameObject;
                        availableLightnings[i].ManualMode = false;
                    }
                }
                // Starting the coroutine by name passes the reserved list as LiveRoutine's single
                // argument.
                StartCoroutine("LiveRoutine", availableLightnings);
            }
        }

        /// <summary>
        /// Collects idle bolts. If there are too few, it creates exactly the shortfall and calls
        /// itself again, which then finds enough because new bolts start idle. Any surplus is
        /// trimmed so the list holds exactly count entries: for example, 7 idle bolts with count 2
        /// removes 5 entries starting at index 2.
        /// </summary>
        private List<LightningBoltScript> GetAvailableLightnings(int count) {
            List<LightningBoltScript> availableLightnings = new List<LightningBoltScript>();

            foreach (LightningBoltScript script in lightningsPool) {
                if (script.ManualMode) {
                    availableLightnings.Add(script);
                }
            }

            if (availableLightnings.Count < count) {
                int dif = count - availableLightnings.Count;
                CreateLightnings(dif);
                return GetAvailableLightnings(count);
            }

            int rem = availableLightnings.Count - count;
            if (rem > 0) {
                availableLightnings.RemoveRange(count, rem);
            }

            return availableLightnings;
        }

        /// <summary>
        /// Waits a random time between durationMin and durationMax, then marks each bolt in the
        /// list idle so later Play calls can reuse it.
        /// </summary>
        private IEnumerator LiveRoutine(List<LightningBoltScript> lightnings) {

            float liveTimer = GetRandomDuration();
            yield return new WaitForSeconds(liveTimer);

            foreach (LightningBoltScript script in lightnings) {
                script.ManualMode = true;
            }
        }

        private float GetRandomDuration() {
            // The float overload of Random.Range can return either bound.
            return Random.Range(durationMin, durationMax);
        }
    }

    /// <summary>
    /// Bullet whose hits can chain lightning to nearby enemies, in addition to its rank abilities.
    /// </summary>
    public class BulletElectric : Bullet {

        [Space(6)]
        public Properties electricProperties;
        /// <summary>
        /// Each bullet instantiates its own copy from the prefab in Properties. The sky-lightning
        /// component is looked up on that same instance and is null if the prefab lacks it.
        /// </summary>
        public BulletElectricLightnings lightnings { get; private set; }
        public BulletElectricLightningFromTheSky lightningsFromTheSky { get; private set; }

        private Transform myTransform;

        private Chance chanceToChain;
        private Chance chanceForLightningFromTheSky;
        private Chance chanceToElectrochokLarge;

        /// <summary>
        /// Each chance is built from its inspector percentage at this point, so later inspector
        /// edits do not affect this bullet.
        /// </summary>
        protected override void Initialize() {
            base.Initialize();
            myTransform = transform;

            chanceToChain = new Chance(electricProperties.chanceToLightningChain);
            chanceForLightningFromTheSky = new Chance(electricProperties.chanceToLightningFromTheSky);
            chanceToElectrochokLarge = new Chance(electricProperties.chanceToElectrochokLarge);

            InitLightnings();
        }

        private void InitLightnings() {
            // The guard keeps repeated Initialize calls from spawning a second lightning object.
            if (lightnings == null) {
                lightnings = Instantiate(electricProperties.lightningsPref);
                lightningsFromTheSky = lightnings.GetComponent<BulletElectricLightningFromTheSky>();
            }
        }

        /// <summary>
        /// At rank 2, if ability2 exists and the large electroshock roll succeeds, ability2 plays;
        /// otherwise the rank-1 path runs. At rank 1, when ability1 exists, a successful sky roll
        /// plays ability1 and a failed roll chains instead. Any other rank, or a missing ability1,
        /// goes straight to the chain.
        /// </summary>
        protected override void EnemyHitted(Enemy enemy) {
            base.EnemyHitted(enemy);

            int index = GetRank();
            if (index == 2) {
                // ability2 is checked first, so the electroshock chance is rolled only when it
                // exists.
                if (ability2 != null && chanceToElectrochokLarge.IsEventTriggered()) {
                    ability2.Play(enemy);
                }
                else if (ability1 != null) {
                    if (chanceForLightningFromTheSky.IsEventTriggered()) {
                        ability1.Play(enemy);
                    }
                    else {
                        ChainLightningTwoNearestEnemies(enemy);
                    }
                }
                else {
                    ChainLightningTwoNearestEnemies(enemy);
                }
            }
            else if (index == 1) {
                if (ability1 != null) {
                    if (chanceForLightningFromTheSky.IsEventTriggered()) {
                        ability1.Play(enemy);
                    }
                    else {
                        ChainLightningTwoNearestEnemies(enemy);
                    }
                }
                else {
                    ChainLightningTwoNearestEnemies(enemy);
                }
            }
            else {
                ChainLightningTwoNearestEnemies(enemy);
            }
        }

        private void ChainLightningTwoNearestEnemies(Enemy enemy) {
            // The chain is gated by its own chance roll, so falling back to chaining can still do
            // nothing.
            if (chanceToChain.IsEventTriggered()) {
                Enemy[] near2 = Enemy.GetTwoNearestEnemies(enemy, electricProperties.maxElectricRadius);

                if (near2 != null && near2.Length > 0) {
                    lightnings.Play(enemy.transform, near2);

                    // The first nearest enemy takes half the bullet damage and the second takes
                    // 30%; a damage of 40 gives 20 and 12.
                    if (near2.Length > 0) near2[0].Hit(GetDamageForFirstNearEnemy());
                    if (near2.Length > 1) near2[1].Hit(GetDamageForSecontNearEnemy());

                    // A hit effect plays at the position of each enemy returned by the lookup.
                    foreach (Enemy near in near2) {
                        PlayHitFX(near.transform.position);
                    }
                }
            }
        }

        private int GetDamageForFirstNearEnemy() {
            return Mathf.RoundToInt(GetDamage() * .5f);
        }

        private int GetDamageForSecontNearEnemy() {
            return Mathf.RoundToInt(GetDamage() * .3f);
        }

        /// <summary>
        /// The lightning object was instantiated without a parent, so it is not destroyed with the
        /// bullet and is removed explicitly here.
        /// </summary>
        protected override void OnDestroy() {
            base.OnDestroy();
            if (lightnings != null) {
                Destroy(lightnings.gameObject);
            }
        }

        /// <summary>
        /// Percent chances from 0 to 100 for each roll, plus the radius passed to the nearest-enemy
        /// lookup.
        /// </summary>
        [System.Serializable]
        public class Properties {
            public BulletElectricLightnings lightningsPref;
            [Range(0, 100)]
            public float chanceToLightningChain = 50.0f;
            [Range(0, 100)]
            public float chanceToLightningFromTheSky = 50.0f;
            [Range(0, 100)]
            public float chanceToElectrochokLarge = 50.0f;
            public float maxElectricRadius = 8.0f;
        }

    }

}
