/*
 * Fires a ring of bullets along Directions.EightDirections on each Shot, after the shot animation
 * signals it is ready. Shot restarts a coroutine that starts the animation and waits for the
 * static OnShootTriggered event. The coroutine then fires the ring and raises OnShoted once for
 * the whole ring.
 */
using System;
using System.Collections;
using UnityEngine;
using ZenroTia.Extensions;

namespace Quasatec.Enemies
{
    [Serializable]
    public class MegaBroShotBehavior_RoundShot : MegaBroShotBehavior
    {
        private Coroutine shotRoutine = null;
        private bool isWaitingAnimator = false;

        public MegaBroShotBehavior_RoundShot(MegaBro _megaBro) : base(_megaBro)
        {

        }

        public override void Shot()
        {
            this.isWaitingAnimator = false;

            this.shotRoutine.StopIfNotNull(this.megaBro);
            // Any routine from an earlier Shot is stopped, so only one wait for the animator is
            // active per behavior.
            this.shotRoutine = this.megaBro.StartCoroutine(this.ShotRoutine());
        }

        private IEnumerator ShotRoutine()
        {
            this.StartShootingAnim();
            while (this.isWaitingAnimator) yield return null;

            this.ShotBullet();

            this.shotRoutine.StopIfNotNull(this.megaBro);
        }

        private void ShotBullet()
        {
            foreach (Vector3 direction in Directions.EightDirections)
            {
                // Every direction is probed only up to the current distance to the target, not to
                // a length of its own. A direction whose probe hits a wall fires no bullet and
                // plays no sound.
                if (!Directions.IsWallThere(this.GetMuzzle().position, direction, (megaBro.target.position - this.GetMuzzle().position).magnitude, this.wallMask))
                {
                    EnemyBullet bullet = this.CreateBullet();
                    bullet.Shot(direction, this.GetMuzzle().position);
                    this.sounds.PlayEnergyShot();
                }
            }

            this.NotifyAboutShot();
        }

        private void StartShootingAnim()
		{
			this.isWaitingAnimator = true;
			this.animator.PlayShot();
			// The handler unsubscribes itself, so one raise of the static event releases the wait
			// once.
			MegaBroAnimatorEvents.OnShootTriggered += this.DoReadyForShot;
		}

		private void DoReadyForShot()
		{
			MegaBroAnimatorEvents.OnShootTriggered -= this.DoReadyForShot;
			this.isWaitingAnimator = false;
		}
    }
}
