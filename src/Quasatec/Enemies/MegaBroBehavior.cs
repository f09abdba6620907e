/*
 * Abstract base for MegaBro behaviours. It passes the enemy to EnemyBehavior, which caches the
 * Rigidbody and wall mask, and keeps the MegaBro and its animator for subclasses. Both move
 * methods shift the Rigidbody by step along a direction, one with the move animation and one
 * without, and each subclass supplies its skin.
 */
using UnityEngine;

namespace Quasatec.Enemies
{
    public abstract class MegaBroBehavior : EnemyBehavior
    {
        protected MegaBro megaBro;
        protected MegaBroAnimator animator;

        public MegaBroBehavior(MegaBro _megaBro) : base(_megaBro)
        {
            this.megaBro = _megaBro;
            this.animator = megaBro.animator;
        }


        public struct Args
        {
            public MegaBroBehavior newBehavior;
            public bool withFalling;

            public Args(MegaBroBehavior _newBehavior, bool _withFalling)
            {
                this.newBehavior = _newBehavior;
                this.withFalling = _withFalling;
            }

        }

        protected virtual void Move(float step, Vector3 direction)
        {
            animator.PlayMove();
            // Normalizing makes step the exact distance moved: direction (3,0,4) with step 2 moves
            // by (1.2,0,1.6).
            rb.MovePosition(rb.position + direction.normalized * step);
        }

        protected virtual void MoveWithoutAnimator(float step, Vector3 direction)
        {
            rb.MovePosition(rb.position + direction.normalized * step);
        }

        protected abstract MegaBroSkin GetSkin();

        public MegaBroSkin skin { get { return GetSkin(); } }
    }
}
