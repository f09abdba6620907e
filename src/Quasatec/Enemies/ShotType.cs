/*
 * How MegaBro shoots: one bullet, three, or eight around.
 */
namespace Quasatec.Enemies
{
    public enum ShotType
    {
        Single = 0,
        Triple,
        EightSide
    }
}
