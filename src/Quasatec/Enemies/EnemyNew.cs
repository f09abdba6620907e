/*
 * Base enemy component that holds a life counter, a target and a death event, with protected hooks
 * for derived enemies to override. Awake runs Initialize, which caches the Rigidbody, sets
 * lifesCount from InitLifes and refills lifesCurrent. Hit subtracts damage only while the enemy is
 * alive and raises OnDead once the counter reaches zero or below, so later hits do nothing.
 */
using UnityEngine;

namespace Quasatec.Enemies
{
    public class EnemyNew : MonoBehaviour
    {
        /// <summary>
        /// Initialize overwrites this inspector value with InitLifes, which returns 1 unless a
        /// derived class overrides it.
        /// </summary>
        public int lifesCount = 1;
        public float speed;

        protected int lifesCurrent;

        public Rigidbody rb { get; protected set; }
        public bool isAlive
        {
            get { return lifesCurrent > 0; }
        }
        public bool isDead { get { return !isAlive; } }
        /// <summary>
        /// Becomes true once Triggered assigns a target; calling Triggered with null makes it false
        /// again.
        /// </summary>
        public bool isTriggered { get { return target != null; } }
        public Transform target { get; protected set; }

        //events-----------------------------
        public delegate void DeathHandler(EnemyNew enemy);
        public event DeathHandler OnDead;

        //Unity functions-------------------
        protected virtual void Awake()
        {
            Initialize();
        }

        //Firstly initializes----------------
        protected virtual void Initialize()
        {
            rb = GetComponent<Rigidbody>();
            lifesCount = InitLifes();
            ResetState();
        }

        //Derived classes responds----------
        protected virtual int InitLifes()
        {
            return 1;
        }

        protected virtual void Rebirth()
        {
            ResetState();
        }

        protected virtual void ResetState()
        {
            lifesCurrent = lifesCount;
        }

        //Death functionality---------------
        protected virtual void Death()
        {
            // Forcing the counter to zero keeps isAlive false even when Death is called directly
            // rather than from Hit.
            lifesCurrent = 0;
            NotifyAboutDeath();
        }

        protected void NotifyAboutDeath()
        {
            if (OnDead != null) OnDead(this);
        }

        //Triggered functionality--------
        public virtual void Triggered(Transform _target)
        {
            target = _target;
        }

        //Hitted functionality---------
        public virtual void Hit(int damage)
        {
            if (isAlive)
            {
                GetDamage(damage);

                // Example: with 1 life and damage 3 the counter drops to -2, which still counts as
                // dead.
                if (lifesCurrent <= 0)
                    Death();
            }
        }

        protected virtual void GetDamage(int damage)
        {
            lifesCurrent -= damage;
            PlayHit();
        }

        //Moving functionality--------------
        protected virtual void Move()
        {

        }

        //Ability functionality-------------
        protected virtual void UseAbility()
        {

        }

        //Access to the Animator-----------
        protected virtual void PlayHit()
        {

        }
    }
}
