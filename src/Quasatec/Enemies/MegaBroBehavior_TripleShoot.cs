/*
 * Makes the boss wander and fire on a fixed rhythm at the same time. One coroutine repeatedly
 * walks a straight leg of maxDistance in a freshly picked direction. A second coroutine calls the
 * configured shot behavior every durationBenweenShotWaves seconds of real time. The shot behavior
 * comes from MegaBroShotBehaviorFactory and receives the triple-shot properties in the
 * constructor. Both coroutines run on the MegaBro, and Stop ends them together.
 */
using System;
using System.Collections;
using UnityEngine;
using ZenroTia.Extensions;

namespace Quasatec.Enemies
{
    public class MegaBroBehavior_TripleShoot : MegaBroBehavior
    {
        [Serializable]
        public class Properties
        {
            public MegaBroSkin skin;

            [Space(6f)]
            public float speed = 0f;
            public float maxDistance = 0f;
            public float durationBenweenShotWaves = 2f;
            public MegaBroShotBehavior_TrippleShot.Properties shotProperties;
            public ShotType shotType;
        }


        private Properties properties = null;

        private Coroutine walkRoutine = null;
        private Coroutine shotRoutine = null;

        private Vector3 moveDirection = Vector3.zero;
        private MegaBroShotBehavior shotBehavior = null;

        public MegaBroBehavior_TripleShoot(MegaBro _megaBro)
            : base(_megaBro)
        {
            this.properties = megaBro.behaviorTripleShotProperties;
            // The factory result is used at once, so shotType must be a value the factory maps.
            this.shotBehavior = MegaBroShotBehaviorFactory.GetBehavior(this.megaBro, this.properties.shotType);
            this.shotBehavior.SetShotProperties(this.properties.shotProperties);
        }

        public override void Play()
        {
            this.walkRoutine.StopIfNotNull(this.megaBro);
            this.walkRoutine = this.megaBro.StartCoroutine(this.LiveWalkRoutine());

            this.shotRoutine.StopIfNotNull(this.megaBro);
            this.shotRoutine = this.megaBro.StartCoroutine(this.LiveShotRoutine());
        }

        private IEnumerator LiveWalkRoutine()        
        {
            while (true)
            {
                this.UpdateDirection();
                float distanceCounter = 0f;

                while (distanceCounter < this.properties.maxDistance)
                {
                    // Distance is added up frame by frame until it reaches maxDistance. With speed
                    // 2 and maxDistance 4, a leg lasts about 2 seconds, and the last step can
                    // overshoot by up to one frame's movement.
                    float deltaMove = this.properties.speed * Time.deltaTime;
                    distanceCounter += deltaMove;
                    this.Move(deltaMove, this.moveDirection);

                    yield return null;
                }

                // This extra frame keeps the outer loop yielding when maxDistance is 0 or less,
                // because the inner loop never runs in that case.
                yield return null;
            }
        }

        private IEnumerator LiveShotRoutine()
        {
            while (true)
            {
                yield return new WaitForSecondsRealtime(this.properties.durationBenweenShotWaves);
                // The wave is not awaited, so the next interval starts counting as soon as Shot
                // returns.
                this.shotBehavior.Shot();
            }
        }

        private void UpdateDirection()
        {
            // The wall probe reaches 2 units past a leg, for example 6 units when maxDistance is
            // 4.
            this.moveDirection = Directions.GetRandomDirectionFromEight(this.megaBro.transform.position, this.properties.maxDistance + 2f, Wall.mask);
        }

        public override void Stop()
        {
            this.walkRoutine.StopIfNotNull(this.megaBro);
            this.shotRoutine.StopIfNotNull(this.megaBro);
        }

        protected override MegaBroSkin GetSkin()
        {
            return this.properties.skin;
        }
    }
}
