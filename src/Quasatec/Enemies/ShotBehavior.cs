/*
 * Abstract base for enemy shooting. A subclass implements Shot, creates bullets from the
 * configured prefab with CreateBullet and aims with directionToTarget, the unit vector from the
 * muzzle to the enemy's target. SetShotProperties must be called before either of these, since
 * both read shotProperties.
 */
using UnityEngine;

namespace Quasatec.Enemies
{
    public abstract class ShotBehavior
    {
        protected Enemy baseEnemy;
        protected EnemyNew baseEnemyNew;
        protected ShotProperties shotProperties;

        public abstract void Shot();

        /// <summary>
        /// Reads whichever enemy field the constructor set. That enemy must already have a target,
        /// because its position is read directly.
        /// </summary>
        protected Vector3 directionToTarget
        {
            get
            {
                if (baseEnemy)
                    return (baseEnemy.target.position - GetMuzzle().position).normalized;
                else
                    return (baseEnemyNew.target.position - GetMuzzle().position).normalized;
            }
        }

        public ShotBehavior(Enemy _baseEnemy)
        {
            this.baseEnemy = _baseEnemy;
        }

        public ShotBehavior(EnemyNew _baseEnemyNew)
        {
            this.baseEnemyNew = _baseEnemyNew;
        }


        protected EnemyBullet CreateBullet()
        {
            return GameObject.Instantiate(shotProperties.bulletPref);
        }

        [System.Serializable]
        public class ShotProperties
        {
            public EnemyBullet bulletPref;
            public Transform muzzle;
        }

        public virtual void SetShotProperties (ShotProperties newShotProperties)
        {
            shotProperties = newShotProperties;
        }

        //access to muzzle
        protected Transform GetMuzzle()
        {
            return shotProperties.muzzle;
        }
    }
}
