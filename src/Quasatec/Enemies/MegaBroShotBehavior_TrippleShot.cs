/*
 * Fires a short queue of aimed bullets on each Shot. A coroutine starts the shot animation and
 * waits for the static OnShootTriggered event. It then fires queueCount single bullets,
 * durationBetweenShots seconds apart in real time, and raises OnShoted once after the last.
 * SetShotProperties must run before Shot, because the routine reads properties as soon as it
 * starts.
 */
using System;
using System.Collections;
using UnityEngine;
using ZenroTia.Extensions;

namespace Quasatec.Enemies
{
    [Serializable]
    public class MegaBroShotBehavior_TrippleShot : MegaBroShotBehavior
    {
        [Serializable]
        public class Properties : ShotProperties
        {
            [Space(6f)]
            public int queueCount = 3;
            public float durationBetweenShots = 0.40f;
        }

        private Properties properties = null;
        private Coroutine shotRoutine = null;
        private bool isWaitingAnimator = false;

        public MegaBroShotBehavior_TrippleShot(MegaBro _megaBro) : base(_megaBro)
        {

        }

        public override void Shot()
        {
            this.isWaitingAnimator = false;

            this.shotRoutine.StopIfNotNull(this.megaBro);
            this.shotRoutine = this.megaBro.StartCoroutine(this.ShotRoutine());
        }

        private IEnumerator ShotRoutine()
        {
            // With queueCount 3 and durationBetweenShots 0.4, the bullets leave at 0, 0.4 and 0.8
            // seconds after the animator event. A queueCount of 1 or less fires one bullet.
            WaitForSecondsRealtime frame = new WaitForSecondsRealtime(this.properties.durationBetweenShots);
            this.StartShootingAnim();
            while (this.isWaitingAnimator) yield return null;

            this.ShotBullet();

            for (int i = 1; i < this.properties.queueCount; i++)
			{
                yield return frame;
                this.ShotBullet();
			}

            this.NotifyAboutShot();
            this.shotRoutine.StopIfNotNull(this.megaBro);
        }

        private void ShotBullet()
        {
            // directionToTarget is read for each bullet, so every bullet of a queue aims at where
            // the target is at that moment.
            Vector3 direction = this.directionToTarget;

		    // The wall probe stops at the target's distance. A blocked bullet is skipped silently
		    // but still counts toward the queue.
		    if (!Directions.IsWallThere(this.GetMuzzle().position, direction, (megaBro.target.position - this.GetMuzzle().position).magnitude, this.wallMask))
		    {
				EnemyBullet bullet = this.CreateBullet();
                bullet.Shot(direction, this.GetMuzzle().position);
                this.sounds.PlayEnergyShot();
			};
        }

        private void StartShootingAnim()
		{
			this.isWaitingAnimator = true;
			this.animator.PlayShot();
			MegaBroAnimatorEvents.OnShootTriggered += this.DoReadyForShot;
		}

		private void DoReadyForShot()
		{
			MegaBroAnimatorEvents.OnShootTriggered -= this.DoReadyForShot;
			this.isWaitingAnimator = false;
		}

        public override void SetShotProperties(ShotProperties newShotProperties)
        {
            base.SetShotProperties(newShotProperties);

            this.properties = newShotProperties as Properties;
        }
    }
}
