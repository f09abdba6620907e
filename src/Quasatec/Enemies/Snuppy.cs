/*
 * Declares an abstract Boss base on top of EnemyNew, and the Snuppy boss built on it. Snuppy keeps
 * one property block per attack type for the inspector and builds one behavior for each in
 * Initialize. It switches between them through SetBehavior, which stops the current behavior and
 * plays the new one.
 */
using UnityEngine;
using ZenroTia.Extensions;

namespace Quasatec.Enemies
{
    public abstract class Boss : EnemyNew
    {
        protected Boss() { }
        protected abstract void Appearance();
    }

    public class Snuppy : Boss
    {
        [Header("Snuppy properties:")]
        public SnuppyShotBehavior_LineAttack.Properties shotProperties_lineAttack;
        public SnuppyShotBehavior_RingAttack.Properties shotProperties_ringAttack;
        public SnuppyShotBehavior_SectorAttack.Properties shotProperties_sectorAttack;

        protected SnuppyBehavior behaviorLineAttack;
        protected SnuppyBehavior behaviorRingAttack;
        protected SnuppyBehavior behaviorSectorAttack;
        protected SnuppyBehavior behaviorCurrent;

        public SnuppyAnimator animator { get; private set; }

        protected override void Initialize()
        {
            base.Initialize();

            // The animator is fetched before InitBehaviors because each shot behavior reads
            // snuppy.animator in its constructor. In the reverse order they would store null.
            this.animator = GetComponent<SnuppyAnimator>();

            this.InitBehaviors();
        }

        private void InitBehaviors()
        {
            this.behaviorLineAttack = new SnuppyBehavior_LineAttack(this, this.shotProperties_lineAttack);
            this.behaviorRingAttack = new SnuppyBehavior_RingAttack(this, this.shotProperties_ringAttack);
            this.behaviorSectorAttack = new SnuppyBehavior_SectorAttack(this, this.shotProperties_sectorAttack);
        }

        protected override void Appearance()
        {

        }

        private void SetBehavior(SnuppyBehavior behaviorNew)
        {
            // Selecting the behavior that is already current does nothing, so its Play is not
            // restarted.
            if (behaviorNew != this.behaviorCurrent)
            {
                // behaviorCurrent is null on the first switch, when no behavior has run yet.
                if (this.behaviorCurrent != null)
                {
                    this.behaviorCurrent.Stop();
                }

                this.behaviorCurrent = behaviorNew;
                this.behaviorCurrent.Play();
            }
        }

        /// <summary>
        /// The three StartBehavior_ methods are the public way to change attacks; each passes one
        /// of the behaviors built in InitBehaviors.
        /// </summary>
        public void StartBehavior_LineAttack()
        {
            this.SetBehavior(this.behaviorLineAttack);
        }

        public void StartBehavior_RingAttack()
        {
            this.SetBehavior(this.behaviorRingAttack);
        }

        public void StartBehavior_SectorAttack()
        {
            this.SetBehavior(this.behaviorSectorAttack);
        }

        protected override void PlayHit()
        {

        }

        protected override void Death()
        {
            base.Death();
        }
    }
}
