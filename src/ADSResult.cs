/// <summary>
/// Names the rewarded outcome of an ad, with None as the zero default and one value per reward
/// kind.
/// </summary>
public enum ADSResult
{
    None = 0,

    TVReward,
    DoubleKMFReward,
    WheelLuckReward,
    SaveCheckPointReward,
    LoadCheckPointReward,
    LastHopeReward,
    SaveMoneyReward
}
