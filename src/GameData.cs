/// <summary>
/// Static flag for doubled money: RememberDoubleMoney sets it, and SetupWhenLevelStarted clears it
/// at each level start.
/// </summary>
public class GameData
{
    public static bool doubleMoneyByRisk
    {
        get;
        private set;
    }

    public static void SetupWhenLevelStarted()
    {
        ResetDoubleMoney();
    }

    public static void RememberDoubleMoney()
    {
        doubleMoneyByRisk = true;
    }

    private static void ResetDoubleMoney()
    {
        doubleMoneyByRisk = false;
    }
}
