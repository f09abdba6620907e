/*
 * Shows a rental countdown as hours and minutes. StartTimer seeds the seconds and starts a
 * realtime coroutine that redraws the text and decrements the count once per second. The coroutine
 * stops on StopTimer or when the component is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class RentTimerUI : MonoBehaviour {

	public Text timerText;

	private int secondsLeft;
	private bool isActive;

    public void StartTimer(int _totalSeconds)
    {
        // Stopping first keeps a single countdown running when StartTimer is called again.
        StopTimer();
        secondsLeft = _totalSeconds;
        SetTimeValue();
        StartCoroutine("TimerAsync");
    }

    private void SetTimeValue()
	{
		timerText.text = ConvertToString(secondsLeft);
	}

    private string ConvertToString(int totalSeconds)
    {
        // Seconds below a minute are dropped. For example, 3725 seconds gives 1 hour and (3725 -
        // 3600) / 60 = 2 minutes, so "01:02".
        int hourCount = totalSeconds / 3600;
        int minutesCount = (totalSeconds - hourCount * 3600) / 60;

        string hoursStr = ConvertToStringPartOFClock(hourCount);
        string minutesStr = ConvertToStringPartOFClock(minutesCount);

        return hoursStr + ":" + minutesStr;
    }

    private string ConvertToStringPartOFClock(int value)
    {
        string str = value.ToString();

        // Pads single digits only. A value of 100 hours prints in full as "100".
        if (value < 10)
            str = "0" + str;

        return str;
    }

    System.Collections.IEnumerator TimerAsync()
    {
        while(true)
        {
            // A realtime wait keeps the countdown running while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(1f);
            SetTimeValue();
            secondsLeft--;
        }
    }

    private void OnDisable()
    {
        StopTimer();
    }

    public void StopTimer()
    {
        StopCoroutine("TimerAsync");
    }
}
