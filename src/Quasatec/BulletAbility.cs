/*
 * Abstract base for a special behaviour tied to one bullet and to the player instance. Subclasses
 * override Play to act on a hit enemy and return whether the effect fired.
 */
using UnityEngine;

namespace Quasatec
{
	public abstract class BulletAbility
	{
        public delegate void AbilityUsedHandler(BulletAbility ability); 
        public static event AbilityUsedHandler OnAbilityUsed; 

        protected Bullet bullet;
        protected Control player;

        protected Coroutine cooldownRoutine;

        protected abstract BulletAbilityType GetAbilityType();

        protected abstract float GetCooldown();

        /// <summary>
        /// Control.instance is read once here, so an ability must be created after the player
        /// exists.
        /// </summary>
        public BulletAbility(Bullet _bullet) {
            bullet = _bullet;
            player = Control.instance;
        }

        public virtual bool Play(Enemy enemy) {
            return true;
        }

        public virtual bool Play(Enemy[] enemies) {
            return true;
        }

        /// <summary>
        /// Any cooldown coroutine has to be started on player, because this method stops it there
        /// and clears the handle.
        /// </summary>
        public virtual void Reset() {
            if (cooldownRoutine != null) {
                player.StopCoroutine(cooldownRoutine);
                cooldownRoutine = null;
            }
        }

        public virtual void Stop() { }

        protected void NotifyAboutAbilityUsed() {
            if (OnAbilityUsed != null) OnAbilityUsed(this);
        }

        public virtual string GetDescription()
        {
            return "Bullet ability description";
        }
    }
}
