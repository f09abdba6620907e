/*
 * Runs a burrowing cycle for the boss: rest, play the disappearance animation, move a random
 * distance without the animator, play the appearance animation, fire one shot behavior, and
 * repeat. Each animated step sets the shared isBusy flag, and that step's event handler clears it.
 * LiveRoutine polls the flag every frame before moving on, so the steps never overlap. The walk
 * runs as its own coroutine that LiveRoutine yields on. Stop ends both coroutines and removes all
 * three event handlers, so no pending event can touch the flag afterward.
 */
using System;
using System.Collections;
using UnityEngine;
using ZenroTia.Extensions;

namespace Quasatec.Enemies
{
    public class MegaBroBehavior_UndergroundWarm : MegaBroBehavior
    {
        [Serializable]
        public class Properties
        {
            public MegaBroSkin skin;

            [Space(6f)]
            public float speed = 0f;
            public float distanceMax = 0f;
            public float distanceMin = 0f;
            /// <summary>
            /// Returns a new random value on every read; callers read it once and keep it.
            /// </summary>
            public float distanceRandom { get { return UnityEngine.Random.Range(this.distanceMin, this.distanceMax); } }
            public float restBeforeStartDuration = 0.5f;

            public ShotType shotType;
            public MegaBroShotBehavior_TrippleShot.Properties shotProperties;
        }

        private Properties properties = null;

        private Coroutine liveRoutine = null;
        private Coroutine walkRoutine = null;

        private Vector3 moveDirection = Vector3.zero;
        private MegaBroShotBehavior shotBehavior = null;

        /// <summary>
        /// One flag serves all three waits in LiveRoutine. Each step sets it before LiveRoutine
        /// waits on it, so a value left over from an earlier Stop does not matter.
        /// </summary>
        private bool isBusy = false;

        public MegaBroBehavior_UndergroundWarm(MegaBro _megaBro)
            : base(_megaBro)
        {
            this.properties = megaBro.behaviorUnderwormProperties;
            this.shotBehavior = MegaBroShotBehaviorFactory.GetBehavior(this.megaBro, this.properties.shotType);
            this.shotBehavior.SetShotProperties(this.properties.shotProperties);
        }

        public override void Play()
        {
            Debug.Log("Undergrour warm state started");

            this.liveRoutine.StopIfNotNull(this.megaBro);
            this.liveRoutine = this.megaBro.StartCoroutine(this.LiveRoutine());
        }

        private IEnumerator LiveRoutine()
        {
            // Idle is played once when the routine starts, not on every loop.
            this.animator.PlayIdle();
            while (true)
            {
                yield return new WaitForSecondsRealtime(this.properties.restBeforeStartDuration);

                this.Disappearance();
                while (this.isBusy) yield return null;

                // Yielding the Coroutine returned by StartWalking suspends the cycle until the
                // walk ends.
                yield return this.StartWalking();

                this.Appearance();
                while (this.isBusy) yield return null;

                this.TryToShot();
                while (this.isBusy) yield return null;
            }

        }

        private void Disappearance()
        {
            // The handler is attached before the animation plays, so the disappearance event
            // reaches it.
            this.animator.OnDisappearanceTriggered += this.DisappearanceIsOver;
            this.animator.PlayDisappearance();

            this.isBusy = true;
        }

        private void DisappearanceIsOver()
        {
            this.animator.OnDisappearanceTriggered -= this.DisappearanceIsOver;
            this.isBusy = false;
        }

        private IEnumerator LiveWalkRoutine()        
        {
            // The distance is read once so the wall probe in UpdateDirection and the walked
            // distance use the same value. With distanceMin 3 and distanceMax 6, the probe reaches
            // between 5 and 8 units.
            float distanceRandom = this.properties.distanceRandom;

            this.UpdateDirection(distanceRandom);
            float distanceCounter = 0f;

            while (distanceCounter < distanceRandom)
            {
                float deltaMove = this.properties.speed * Time.deltaTime;
                distanceCounter += deltaMove;
                this.MoveWithoutAnimator(deltaMove, this.moveDirection);

                yield return null;
            }
        }

        private Coroutine StartWalking()
        {
            // Any walk left from an earlier cycle is stopped before a new one starts. The new
            // handle is returned so LiveRoutine can wait on it.
            this.walkRoutine.StopIfNotNull(this.megaBro);
            this.walkRoutine = this.megaBro.StartCoroutine(this.LiveWalkRoutine());

            return this.walkRoutine;
        }

        private void Appearance()
        {
            this.animator.PlayAppearance();
            // MegaBroAnimatorEvents is reached through the type, so this is a static event. Any
            // raise of it clears isBusy for every behavior subscribed at that moment.
            MegaBroAnimatorEvents.OnAppearedTriggered += this.AppearanceOver;

            this.isBusy = true;
        }

        private void AppearanceOver()
        {
            MegaBroAnimatorEvents.OnAppearedTriggered -= this.AppearanceOver;
            this.isBusy = false;
        }

        private void TryToShot()
        {
            // isBusy is set before Shot. If the shot behavior raises OnShoted during Shot itself,
            // the flag still ends up cleared rather than stuck.
            this.isBusy = true;

            this.shotBehavior.OnShoted += this.ShotBehavior_OnShoted;
            this.shotBehavior.Shot();
        }

        private void ShotBehavior_OnShoted(ShotBehavior _shotBehavior)
        {
            // With the triple shot, OnShoted fires only after the whole queue, so the cycle waits
            // for the full volley.
            this.shotBehavior.OnShoted -= this.ShotBehavior_OnShoted;
            this.isBusy = false;
        }

        private void UpdateDirection(float distance)
        {
            this.moveDirection = Directions.GetRandomDirectionFromEight(this.megaBro.transform.position, distance + 2f, Wall.mask);
        }

        public override void Stop()
        {
            this.liveRoutine.StopIfNotNull(this.megaBro);
            this.walkRoutine.StopIfNotNull(this.megaBro);

            // Handlers are removed in case Stop lands mid-step; removing a handler that is not
            // attached has no effect.
            this.animator.OnDisappearanceTriggered -= this.DisappearanceIsOver;
            MegaBroAnimatorEvents.OnAppearedTriggered -= this.AppearanceOver;
            this.shotBehavior.OnShoted -= this.ShotBehavior_OnShoted;
        }

        protected override MegaBroSkin GetSkin()
        {
            return this.properties.skin;
        }
    }
}
