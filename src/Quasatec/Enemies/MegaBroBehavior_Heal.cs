/*
 * Heals the MegaBro boss behind god mode while it sits protected by totems. Play clears totems
 * left from an earlier play, turns on god mode and starts LiveRoutine. After a delay the cast
 * animation plays, and its cast event creates the totems, places them in free directions and
 * starts a once-a-second watch. LiveRoutine heals in steps until the boss is full and then calls
 * HealingComplete. The watch calls HealingComplete when every totem is gone. totemsPool and
 * totemsCreated are shared between the routines and the cast handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenroTia.Extensions;

namespace Quasatec.Enemies
{
    public class MegaBroBehavior_Heal : MegaBroBehavior
    {
        Properties properties;


        /// <summary>
        /// This is set only after the cast event has created and placed the totems, and LiveRoutine
        /// waits on it before healing begins.
        /// </summary>
        bool totemsCreated;

        Coroutine liveRoutine;
        Coroutine observeTotemsRoutine;

        List<MegaBroTotem> totemsPool;


        public MegaBroBehavior_Heal(MegaBro _megaBro) : base(_megaBro)
        {
            properties = megaBro.behaviorHealProperties;

            totemsPool = new List<MegaBroTotem>();
        }

        public override void Play()
        {
            // Reset runs first, so the pool holds only this play's totems.
            Reset();
            megaBro.GodModeActivate();

            liveRoutine.Stop(megaBro);
            liveRoutine = megaBro.StartCoroutine(LiveRoutine());
        }

        void Reset()
        {
            totemsCreated = false;
            CleanTotems();
            animator.PlayIdle();
        }

        void CleanTotems()
        {
            foreach (var totem in totemsPool)
            {
                totem.Destroy();
            }

            totemsPool.Clear();
        }

        //--------------------------routines-------------------
        IEnumerator LiveRoutine()
        {
            // Realtime waits ignore Time.timeScale, so the delay and the heal period run in
            // unscaled seconds.
            yield return new WaitForSecondsRealtime(properties.delay);

            StartCastTotems();

            while (!totemsCreated) yield return null;

            // With healCount 1 and healPeriod 1, a boss five lives short of full is healed in
            // about five seconds.
            while (!megaBro.isFullLifes)
            {
                yield return new WaitForSecondsRealtime(properties.healPeriod);
                megaBro.Heal(properties.healCount);
            }

            megaBro.HealingComplete();
        }

        void StartCastTotems()
        {
            animator.OnCastTriggered += Animator_OnCastTriggered;
            animator.PlayCast();
        }

        private void Animator_OnCastTriggered()
        {
            // Unsubscribing inside the handler means one cast creates one set of totems, and Stop
            // also unsubscribes in case the cast never fired.
            animator.OnCastTriggered -= Animator_OnCastTriggered;

            CreateTotems();
        }

        void CreateTotems()
        {
            for (int i = 0; i < properties.totemsCount; i++)
            {
                var totem = GameObject.Instantiate(properties.prefTotem);
                totem.gameObject.SetActive(false);

                totemsPool.Add(totem);
            }

            PlaceTotems();

            observeTotemsRoutine.Stop(megaBro);
            observeTotemsRoutine = megaBro.StartCoroutine(ObserveTotemsRoutine());
            properties.FXHealingActivate();
            totemsCreated = true;
        }

        void PlaceTotems()
        {
            // Only the seven directions that are free of walls within totemsDistanceMax are
            // candidates for a totem.
            var directions = new List<Vector3>(Directions.GetAvailableDirections(Directions.SevenDirections, megaBro.transform.position, properties.totemsDistanceMax, wallMask));

            // One random distance between min and max is shared by every totem, for example 3.1
            // with the defaults 2 and 4.
            var totemDistaznce = properties.GetTotemDistanceRandom();

            foreach (var totem in totemsPool)
            {
                if (directions.Count > 0)
                {
                    var directionIndex = Random.Range(0, directions.Count);
                    var direction = directions[directionIndex];

                    // Removing the chosen direction keeps any two totems off the same direction,
                    // so with 4 totems and 3 free directions, 3 are cast and the fourth is
                    // destroyed.
                    directions.RemoveAt(directionIndex);

                    var position = megaBro.transform.position + direction.normalized * totemDistaznce;
                    totem.Cast(position);
                }
                else
                {
                    totem.Destroy();
                }
            }
        }

        IEnumerator ObserveTotemsRoutine()
        {
            while (true)
            {
                yield return new WaitForSecondsRealtime(1f);

                // The check runs once a second, so healing can end up to a second after the last
                // totem goes.
                if (AllTotemsAreDestroyed()) megaBro.HealingComplete();
            }
        }

        bool AllTotemsAreDestroyed()
        {
            foreach (var totem in totemsPool)
            {
                // Destroyed Unity objects compare equal to null, and this check depends on that.
                if (totem != null) return false;
            }

            return true;
        }

        public override void Stop()
        {
            foreach (var totem in totemsPool) totem.Destroy();

            properties.FXHealingDeactivate();

            liveRoutine.Stop(megaBro);
            observeTotemsRoutine.Stop(megaBro);
            animator.OnCastTriggered -= Animator_OnCastTriggered;
        }

        protected override MegaBroSkin GetSkin()
        {
            return properties.skin;
        }

        [System.Serializable]
        public class Properties
        {
            public MegaBroSkin skin;

            //totems
            [Space(6f)]
            public MegaBroTotem prefTotem;

            [Space(6f)]
            public ParticleSystem fxHealing;

            public float delay = 1f;

            public int totemsCount = 4;
            public float totemDistanceMin = 2f;
            public float totemsDistanceMax = 4f;

            public float healPeriod = 1f;
            public int healCount = 1;

            public float GetTotemDistanceRandom()
            {
                return Random.Range(totemDistanceMin, totemsDistanceMax);
            }

            public void FXHealingActivate()
            {
                fxHealing.Play();
            }

            public void FXHealingDeactivate()
            {
                fxHealing.Stop();
            }
        }
    }
}
