/// <summary>
/// Always returns Base, whatever the lifes, armor, current state or level.
/// </summary>
public class MegaBroStateDefiner {

    public static MegaBroStateType DefineState(int lifes, int armor, MegaBroStateType state, int level)
    {
        return MegaBroStateType.Base;
    }
}
