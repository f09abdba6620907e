/*
 * Starts the boss animations by setting named Animator triggers through AnimObject.SetTrigger, and
 * turns completion points into C# events. The Play methods only set a trigger. The private Event_
 * methods are the only places that raise OnAppearanceTriggered, OnShotTriggered and
 * OnDeathTriggered. Each checks for null first, so raising an event with no subscriber does
 * nothing.
 */
namespace Quasatec.Enemies
{
    public class SnuppyAnimator : AnimObject
    {
        public delegate void AppearanceHandler();
        public delegate void ShotHandler();
        public delegate void DeathHandler();

        public event AppearanceHandler OnAppearanceTriggered = null;
        /// <summary>
        /// One shot event serves all three attacks, so a subscriber cannot tell which attack raised
        /// it.
        /// </summary>
        public event ShotHandler OnShotTriggered = null;
        public event DeathHandler OnDeathTriggered = null;

        public void PlayAppearance()
        {
            string triggerName = "appearance";
            this.SetTrigger(triggerName);
        }

        private void Event_AppearanceComplete()
        {
            if (this.OnAppearanceTriggered != null)
            {
                this.OnAppearanceTriggered();
            }
        }

        public void PlayShot_LineAttack()
        {
            string triggerName = "line_attack";
            this.SetTrigger(triggerName);
        }

        private void Event_ShotTriggered()
        {
            if (this.OnShotTriggered != null)
            {
                this.OnShotTriggered();
            }
        }

        public void PlayShot_RingAttack()
        {
            string triggerName = "ring_attack";
            this.SetTrigger(triggerName);
        }

        public void PlayShot_SectorAttack()
        {
            string triggerName = "sector_attack";
            this.SetTrigger(triggerName);
        }

        public void PlayDeath()
        {
            string triggerName = "death";
            this.SetTrigger(triggerName);
        }

        private void Event_DeathComplete()
        {
            if (this.OnDeathTriggered != null)
            {
                this.OnDeathTriggered();
            }
        }
    }
}
