/*
 * Summons a wave of enemies around the boss when this behavior plays. After a realtime delay it
 * starts the cast animation and waits for the animator's cast event. It then instantiates randomly
 * chosen prefabs, spreads them in wall-free directions around the boss with an appearance effect
 * at each spot, and reports completion to the MegaBro. The spawned enemies are kept in
 * enemiesPool, so the next Play can destroy the previous wave and AllEnemiesAreDead can inspect
 * the current one. Stop ends the coroutine and drops the cast subscription, so a cast cut short
 * spawns nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenroTia.Extensions;

namespace Quasatec.Enemies
{
    public class MegaBroBehavior_Shaman : MegaBroBehavior
    {
        [Serializable]
        public class Properties
        {
            public MegaBroSkin skin;
            public float delay = 1f;

            [Space(6f)]
            public Enemy[] prefEnemies = null;
            public int enemiesCount = 5;
            public float totemDistanceMin = 2f;
            public float totemsDistanceMax = 5f;
            public ParticleSystem fxCreateEnemyPref;

            /// <summary>
            /// Draws one distance between totemDistanceMin and totemsDistanceMax; with the defaults
            /// 2 and 5, any value from 2 to 5.
            /// </summary>
            public float GetEnemiesDistanceRandom()
            {
                return UnityEngine.Random.Range(this.totemDistanceMin, this.totemsDistanceMax);
            }

            public void MakeFX_AppearanceAtPosition(Vector3 position)
            {
                // One particle system is instantiated per placed enemy and moved there; no
                // reference to it is kept.
                ParticleSystem fx = GameObject.Instantiate<ParticleSystem>(this.fxCreateEnemyPref);
                fx.transform.position = position;
            }
        }

        private Properties properties = null;

        private Coroutine liveRoutine = null;
        /// <summary>
        /// Holds the enemies spawned by the latest cast; Reset empties it before each new cast.
        /// </summary>
        private List<Enemy> enemiesPool = null;

        public MegaBroBehavior_Shaman(MegaBro _megaBro)
            : base(_megaBro)
        {
            this.properties = megaBro.behaviorShamanProperties;
            this.enemiesPool = new List<Enemy>();
        }

        public override void Play()
        {
            // Reset runs first, so the previous wave is destroyed and the list cleared before a
            // new wave can be spawned.
            this.Reset();

            // Stopping any earlier routine keeps a repeated Play from running two delays and two
            // casts.
            this.liveRoutine.StopIfNotNull(this.megaBro);
            this.liveRoutine = this.megaBro.StartCoroutine(this.LiveRoutine());
        }

        private void Reset()
        {
            this.CleanEnemies();
            this.animator.PlayIdle();
        }

        private void CleanEnemies()
        {
            foreach (Enemy enemy in this.enemiesPool)
            {
                GameObject.Destroy(enemy.gameObject);
            }

            this.enemiesPool.Clear();
        }

        private IEnumerator LiveRoutine()
        {
            // This is a realtime wait, so the delay is not scaled by Time.timeScale.
            yield return new WaitForSecondsRealtime(this.properties.delay);

            this.StartCastEnemies();
        }

        private void StartCastEnemies()
        {
            // Subscribing before PlayCast means the cast event of this animation reaches the
            // handler.
            this.animator.OnCastTriggered += this.Animator_OnCastTriggered;
            this.animator.PlayCast();
        }

        private void Animator_OnCastTriggered()
        {
            // The handler unsubscribes first, so each StartCastEnemies spawns one wave even if the
            // animator raises the event again.
            this.animator.OnCastTriggered -= this.Animator_OnCastTriggered;
            this.CreateEnemies();
        }

        private void CreateEnemies()
        {
            // This is a working copy of the prefab array, and each pick is removed from it. A wave
            // therefore uses every prefab at most once, and enemiesCount must not exceed the array
            // length. For example, 7 prefabs with enemiesCount 5 draw from 7, 6, 5, 4 and then 3
            // remaining entries.
            List<Enemy> enemyPrefabs = new List<Enemy>(this.properties.prefEnemies);

            for (int i = 0; i < this.properties.enemiesCount; i++)
            {
                int randomEnemy = UnityEngine.Random.Range(0, enemyPrefabs.Count);
                Enemy enemy = GameObject.Instantiate<Enemy>(enemyPrefabs[randomEnemy]);

                enemyPrefabs.RemoveAt(randomEnemy);
                this.enemiesPool.Add(enemy);
            }

            // Placement runs only after the whole wave exists; the MegaBro is told the cast is
            // complete after that.
            this.PlaceEnemies();
            this.CreateEnemiesDone();
        }

        private void PlaceEnemies()
        {
            // Candidate directions are filtered against walls out to totemsDistanceMax, which is
            // the top of the range the spawn distance is drawn from.
            List<Vector3> availableDirections = new List<Vector3>(Directions.GetAvailableDirections(Directions.SevenDirections, this.megaBro.transform.position, this.properties.totemsDistanceMax, this.wallMask));
            // One distance is drawn per wave, so all enemies of a wave sit on the same circle
            // around the boss.
            float distance = this.properties.GetEnemiesDistanceRandom();

            foreach (Enemy enemy in this.enemiesPool)
            {
                // Each direction is used once. An enemy left over when the directions run out
                // keeps the position it was instantiated at and gets no effect.
                if (availableDirections.Count > 0)
                {
                    int randomPoint = UnityEngine.Random.Range(0, availableDirections.Count);
                    Vector3 direction = availableDirections[randomPoint];

                    availableDirections.RemoveAt(randomPoint);
                    Vector3 position = this.megaBro.transform.position + direction.normalized * distance;
                    enemy.transform.position = position;
                    this.properties.MakeFX_AppearanceAtPosition(position);
                }
            }
        }

        private void CreateEnemiesDone()
        {
            this.megaBro.CreateEnemiesComplete();
        }

        /// <summary>
        /// Returns true for an empty pool, so it also reports true before the first wave.
        /// </summary>
        public bool AllEnemiesAreDead()
        {
            foreach (Enemy enemy in this.enemiesPool)
            {
                if (enemy.isAlive)
                {
                    return false;
                }
            }

            return true;
        }

        public override void Stop()
        {
            // Spawned enemies are destroyed here only when the pool holds more than 20 and none is
            // alive. Otherwise they stay until the next Play calls CleanEnemies.
            if (this.enemiesPool.Count > 20 && this.AllEnemiesAreDead())
            {
                foreach (Enemy enemy in this.enemiesPool)
                {
                    enemy.Destroy();
                }
            }

            this.liveRoutine.StopIfNotNull(this.megaBro);
            // Removing the handler keeps a pending cast event from spawning a wave after the
            // behavior has stopped.
            this.animator.OnCastTriggered -= this.Animator_OnCastTriggered;
        }

        protected override MegaBroSkin GetSkin()
        {
            return this.properties.skin;
        }
    }
}
