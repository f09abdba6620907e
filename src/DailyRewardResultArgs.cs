/// <summary>
/// Immutable result of a daily reward request: day number, success flag and optional error text.
/// </summary>
public struct DailyRewardResultArgs
{
    public int dayNumb { get; private set; }
    public bool success { get; private set; }
    public string error { get; private set; }
    public DailyRewardResultArgs(int _dayNumb, bool _success, string _error = null)
    {
        dayNumb = _dayNumb;
        success = _success;
        error = _error;
    }
}
