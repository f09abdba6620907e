/*
 * Rent periods; ScrOb_DailyReward.ConvertToSeconds turns them into seconds. Saved as ints in rent
 * JSON.
 */
public enum TimePeriodTime
{
    _12Hours = 0,
    _3Days
}
