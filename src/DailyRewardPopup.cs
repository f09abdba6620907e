/*
 * Shows the daily reward calendar once the loader reports a successful time check, then applies
 * that day's reward. Awake subscribes to the loader's static time event and checks that there are
 * seven day items and as many rewards, and Start asks the loader for the time. On success the
 * popup unsubscribes, shows itself, and turns the 1-based day number into an index. It then marks
 * earlier days taken, pulses today and resets later days. Closing plays the day's click animation
 * and closes half a second later.
 */
using UnityEngine;

public class DailyRewardPopup : UiScreen 
{
    public static DailyRewardPopup instance;

    public DayRewardItem[] dayItems;
    public ScrOb_DailyReward[] dayRewards;

    private DayRewardItem currentDay;
    private int dayNumbForScreen;

    void Awake()
    {
        CreateSingleton();
        CheckDayItems();
        SignOnDailyRewardInfoEvent();
    }
    void Start()
    {
        DailyRewardLoader.instance.GetTime();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    /// <summary>
    /// Mismatches are only logged; setup continues either way.
    /// </summary>
    private void CheckDayItems()
    {
        if (dayItems.Length != 7)
        {
            Debug.LogError("Count of days must be 7 and they should be arranged in ascending order");
        }
        if(dayItems.Length != dayRewards.Length)
        {
            Debug.LogError("Count of days must be equals count of day rewards");
        }
    }

    private void SignOnDailyRewardInfoEvent()
    {
        DailyRewardLoader.OnTimeReceived += OnDailyRewardInfoReceived;
    }

    private void OnDailyRewardInfoReceived(DailyRewardResultArgs e)
    {
        // A failed result keeps the subscription, so a later successful result can still open the
        // screen.
        if (!e.success)
        {
            return;
        }

        UnsignOnDailyRewardInfoEvent();
        Show();
        // dayNumb is 1-based: day 3 gives index 2, so items 0 and 1 show taken, item 2 pulses and
        // items 3 to 6 show default.
        dayNumbForScreen = e.dayNumb - 1;

        FillRewardScreen();
        ApplyReward();
    }

    private void UnsignOnDailyRewardInfoEvent()
    {
        DailyRewardLoader.OnTimeReceived -= OnDailyRewardInfoReceived;
    }

    /// <summary>
    /// The event is static, so the handler is removed here as well to stop it reaching a destroyed
    /// popup.
    /// </summary>
    private void OnDestroy()
    {
        UnsignOnDailyRewardInfoEvent();
    }

    private void FillRewardScreen()
    {
        FillTakenDays();
        FillRewardDay();
        FillDefaultDays();
    }

    private void FillTakenDays()
    {
        for(int i = 0; i < dayNumbForScreen; i++)
        {
            dayItems[i].ShowTaken();
        }
    }

    private void FillRewardDay()
    {
        dayItems[dayNumbForScreen].ShowPulse();
        currentDay = dayItems[dayNumbForScreen];
    }

    private void FillDefaultDays()
    {
        for(int i = NextDay(); i < dayItems.Length; i++)
        {
            dayItems[i].ShowDefault();
        }
    }

    private int NextDay()
    {
        return dayNumbForScreen + 1;
    }

    private void ApplyReward()
    {
        dayRewards[dayNumbForScreen].ApplyReward();
    }

    public override void closePopUpBtnClick()
    {
        currentDay.ClickAnim();
        // Invoke by name runs CloseDelay after 0.5 seconds, giving the click animation time to
        // play before the base close.
        Invoke("CloseDelay", 0.5f);
    }
    private void CloseDelay()
    {
        base.closePopUpBtnClick();
    }
}
