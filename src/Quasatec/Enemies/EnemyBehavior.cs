/*
 * Base for swappable enemy behaviours, with empty virtual hooks (Play, Stop, FixedUpdate, Update,
 * Move) that derived behaviours override. It can wrap either of two enemy component types and
 * caches that enemy's Rigidbody and the wall layer mask.
 */
using UnityEngine;

namespace Quasatec.Enemies
{
    public class EnemyBehavior
    {
        /// <summary>
        /// Exactly one of these two is set, depending on which constructor ran; the other stays
        /// null.
        /// </summary>
        protected Enemy baseEnemy;
        protected EnemyNew baseEnemyNew;

        protected Rigidbody rb { get; set; }
        protected int wallMask { get; set; }

        public EnemyBehavior(Enemy _baseEnemy)
        {
            this.baseEnemy = _baseEnemy;
            this.rb = baseEnemy.GetComponent<Rigidbody>();
            this.wallMask = Wall.maskValue;
        }

        public EnemyBehavior(EnemyNew _baseEnemy)
        {
            this.baseEnemyNew = _baseEnemy;
            this.rb = baseEnemyNew.GetComponent<Rigidbody>();
            this.wallMask = Wall.maskValue;
        }

        public virtual void Play() { }
        public virtual void Stop() { }
        public virtual void FixedUpdate() { }
        public virtual void Update() { }
        protected virtual void Move() { }
    }
}
