/*
 * Abstract base that binds a Snuppy attack mode to the boss and a shot behavior; its default Stop
 * does nothing.
 */
namespace Quasatec.Enemies
{
    public abstract class SnuppyBehavior
    {
        protected Snuppy snuppy;
        protected SnuppyShotBehavior shotBehavior;

        public SnuppyBehavior(Snuppy _snuppy)
        {
            this.snuppy = _snuppy;
        }

        /// <summary>
        /// This overload assigns neither field, so snuppy stays null when it is used.
        /// </summary>
        public SnuppyBehavior(Snuppy _snuppy, SnuppyShotBehavior.ShotProperties _shotProperties)
        {
            
        }

        public abstract void Play();

        public virtual void Stop()
        {

        }
    }
}
