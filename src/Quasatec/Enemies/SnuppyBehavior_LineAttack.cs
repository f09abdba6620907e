/*
 * Builds a line-attack shot behavior from the given properties in its constructor; Play and Stop
 * have empty bodies.
 */
namespace Quasatec.Enemies
{
    public class SnuppyBehavior_LineAttack : SnuppyBehavior
    {
        public SnuppyBehavior_LineAttack(Snuppy _snuppy, SnuppyShotBehavior.ShotProperties _shotProperties) : base(_snuppy)
        {
            this.shotBehavior = new SnuppyShotBehavior_LineAttack(_snuppy, _shotProperties);
        }

        public override void Play()
        {

        }

        public override void Stop()
        {

        }
    }
}
