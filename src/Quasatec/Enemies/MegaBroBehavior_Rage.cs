/*
 * Puts the MegaBro boss into a rage in which it walks and shoots at the same time. Play waits the
 * delay and then starts two routines that run in parallel. One routine walks maxWalkDistance in a
 * random free direction out of eight and then picks a new one. The other fires every
 * durationBetweenShots through a shot behavior built from shotType. Stop ends the delay routine
 * and both live routines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenroTia.Extensions;

namespace Quasatec.Enemies
{
    public class MegaBroBehavior_Rage : MegaBroBehavior
    {
        Coroutine playRoutine;
        Coroutine walkRoutine;
        Coroutine shotRoutine;

        Properties properties;

        Vector3 moveDirection;

        MegaBroShotBehavior shotBehavior;

        public MegaBroBehavior_Rage(MegaBro _megaBro) : base(_megaBro)
        {
            properties = megaBro.behaviorRageProperties;

            // The shot behavior is picked by shotType once, at construction, and keeps the shot
            // properties given here.
            shotBehavior = MegaBroShotBehaviorFactory.GetBehavior(megaBro, properties.shotType);
            shotBehavior.SetShotProperties(properties.shotProperties);
        }

        public override void Play()
        {
            playRoutine.Stop(megaBro);
            playRoutine = megaBro.StartCoroutine(PlayRoutine());
        }

        IEnumerator PlayRoutine()
        {
            yield return new WaitForSecondsRealtime(properties.delay);

            walkRoutine.Stop(megaBro);
            walkRoutine = megaBro.StartCoroutine(LiveWalkRoutine());

            shotRoutine.Stop(megaBro);
            shotRoutine = megaBro.StartCoroutine(LiveShotRoutine());
        }

        IEnumerator LiveWalkRoutine()
        {
            while (true)
            {
                UpdateDirection();

                var distanceCounter = 0f;

                while (distanceCounter < properties.maxWalkDistance)
                {
                    // Steps use scaled Time.deltaTime, so with speed 2 and maxWalkDistance 4 a leg
                    // takes about two seconds and can overshoot by at most one step.
                    var step = properties.speed * Time.deltaTime;
                    distanceCounter += step;

                    Move(step, moveDirection);

                    yield return null;
                }

                yield return null;
            }
        }

        IEnumerator LiveShotRoutine()
        {
            while (true)
            {
                // Shots wait in unscaled real time, unlike the walk.
                yield return new WaitForSecondsRealtime(properties.shotProperties.durationBetweenShots);
                shotBehavior.Shot();
            }
        }

        void UpdateDirection()
        {
            // The wall probe reaches maxWalkDistance plus 2, which leaves a margin past a full
            // leg.
            moveDirection = Directions.GetRandomDirectionFromEight(megaBro.transform.position, properties.maxWalkDistance + 2f, Wall.mask);
        }

        public override void Stop()
        {
            // Stopping the delay routine as well keeps a Stop during the delay from letting
            // walking and shooting start afterwards.
            playRoutine.Stop(megaBro);
            walkRoutine.Stop(megaBro);
            shotRoutine.Stop(megaBro);
        }

        protected override MegaBroSkin GetSkin()
        {
            return properties.skin;
        }

        [System.Serializable]
        public class Properties
        {
            public MegaBroSkin skin;

            public ShotType shotType;

            //delays---------------
            [Space(6f)]
            public float delay = 1f;

            //walk properties------
            public float speed;
            public float maxWalkDistance;

            //shoot properties-----
            public MegaBroShotBehavior_RageShot.Properties shotProperties;
        }
    }
}
