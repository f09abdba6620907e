/*
 * Maps a ShotType to a new MegaBro shot behavior: Triple gives the queued shot, EightSide the
 * round shot and Single the rage shot. Any other value gives null.
 */
namespace Quasatec.Enemies
{
    public static class MegaBroShotBehaviorFactory
    {
        public static MegaBroShotBehavior GetBehavior(MegaBro megaBro, ShotType type)
        {
            switch (type)
            {
                case ShotType.Triple: return new MegaBroShotBehavior_TrippleShot(megaBro);
                case ShotType.EightSide: return new MegaBroShotBehavior_RoundShot(megaBro);
                case ShotType.Single: return new MegaBroShotBehavior_RageShot(megaBro);
            }

            return null;
        }
    }
}
