/*
 * Test hook that turns the daily reward loader's debug flag on for one request and back off when
 * the loader raises OnTimeReceived.
 */
using UnityEngine;

public class DailyRewardTester : MonoBehaviour
{
    void OnEnable()
    {
        DailyRewardLoader.OnTimeReceived += RewardsReceived;
    }



    void OnDisable()
    {
        DailyRewardLoader.OnTimeReceived -= RewardsReceived;
    }



    public void GetRewardTest()
    {
        // Does nothing until the loader reports it is initialized, since its instance is used
        // next.
        if (DailyRewardLoader.isInitialized == false) return;

        DailyRewardLoader.instance.isDebug = true;
    }



    void RewardsReceived(DailyRewardResultArgs e)
    {
        DailyRewardLoader.instance.isDebug = false;
    }



    public void Reset()
    {
        if (DailyRewardLoader.isInitialized)
            DailyRewardLoader.instance.Reset();
    }
}
