/*
 * Fetches the server time over HTTP, cuts it to midnight and compares it with the date saved in
 * PlayerPrefs to decide which streak day, if any, may be claimed. GetTime starts GetTimeAsync,
 * which passes the response text to ParseDateTime, then to ConvertToStartDay and MakeDecision.
 * Subscribers to OnTimeReceived always get the outcome. The date and day number are saved only
 * when a reward is granted.
 */
using System;
using System.Collections;
using UnityEngine;

public class DailyRewardLoader : MonoBehaviour
{
    public delegate void TimeReceived(DailyRewardResultArgs e);

    /// <summary>
    /// Set in Awake, so this holds the loader that woke most recently.
    /// </summary>
    public static DailyRewardLoader instance;
    public static bool isInitialized { get { return instance != null; } }

    public static event TimeReceived OnTimeReceived;

    public string url = "https://game-server.example/GetTime.php";
    /// <summary>
    /// Seconds to wait after a failed request before failure is reported.
    /// </summary>
    public float timeToBreak = 5.0f;

    private string prefsKeyDate = "DAILY_DATE";
    private string prefsKeyDayNumb = "DAILY_DAY_NUMB";

    [Space(15)]
    public bool isDebug;

    private int lastDayNumb;

    void Awake()
    {
        CreateSingleton();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    public void GetTime()
    {
        // Stopping by name first keeps at most one request running when GetTime is called again.
        StopCoroutine("GetTimeAsync");
        StartCoroutine("GetTimeAsync");
    }

    public IEnumerator GetTimeAsync()
    {
        Log("Try to receive time from server: " + url);

        WWW www = new WWW(url);

        yield return www;

        float time = 0;
        // Entered only when the finished request has an error; it adds up frame time until
        // timeToBreak passes, then reports day 0 with success false.
        while (www.error != null)
        {
            if(time > timeToBreak)
            {
                if(OnTimeReceived != null)
                {
                    DailyRewardResultArgs result = new DailyRewardResultArgs(0, false, "The responce from the server is too long: " + url);
                    OnTimeReceived(result);
                }
                Log("FAILED: The responce from the server is too long");
                yield break;
            }
            time += Time.deltaTime;
            yield return null;
        }

        ParseDateTime(www.text);
    }

    private void ParseDateTime(string data)
    {
        // Expects day.month.year/hour:minute:second; a missing part or a non-numeric field throws
        // before any listener is told.
        string[] splitResponce = data.Split('/');
        string[] splitDate = splitResponce[0].Split('.');
        string[] splitTime = splitResponce[1].Split(':');

        int d = Convert.ToInt32(splitDate[0]);
        int m = Convert.ToInt32(splitDate[1]);
        int y = Convert.ToInt32(splitDate[2]);
        int h = Convert.ToInt32(splitTime[0]);
        int min = Convert.ToInt32(splitTime[1]);
        int s = Convert.ToInt32(splitTime[2]);

        DateTime curDateTime = new DateTime(y, m, d, h, min, s);

        Log("Time receive FROM SERVER: " + curDateTime);

        MakeDecision(ConvertToStartDay(curDateTime));
    }

    private DateTime ConvertToStartDay(DateTime dateTime)
    {
        TimeSpan cuttentTime = new TimeSpan(dateTime.Hour, dateTime.Minute, dateTime.Second);

        // Removing the time of day leaves midnight: 14:30:00 minus 14:30:00 gives 00:00:00, so two
        // readings on the same day compare equal.
        return dateTime - cuttentTime;
    }

    private void MakeDecision(DateTime curDate)
    {
        // Must run before LoadDate, which writes the date key; the value is true only when a saved
        // date already exists.
        bool hasSavedDate = HasSavedDate();

        DateTime saveDate = LoadDate(curDate);
        int curDayNumb = LoadDayNumb();

        int offset = Mathf.RoundToInt((float)(curDate - saveDate).TotalDays);

        // With no saved date, LoadDate returns today, so offset 0 becomes 1 and the final branch
        // grants day 1.
        if(!hasSavedDate)
            offset++;

        DailyRewardResultArgs result;
        
        // With a saved date: 0 days apart means the reward was already claimed, more than 1 means
        // a day was missed and the streak restarts at day 1, and exactly 1 continues the streak.
        if(offset <= 0)
        {
            result = new DailyRewardResultArgs(0, false, "Current day hasn't passed yet");
        }
        else if(offset > 1)
        {
            result = new DailyRewardResultArgs(1, true);
        }
        else
        {
            // After day 7 the stored number wraps, so the next claim is day 1 again.
            if(curDayNumb > 6)
                curDayNumb = 0;

            result = new DailyRewardResultArgs(curDayNumb + 1, true);
        }

        Log("Reward must receive: " + result.success + "\nDay number: " + result.dayNumb + "\nError: " + result.error);

        if (OnTimeReceived != null)
            OnTimeReceived(result);

        // Listeners are told first; a denied check leaves the stored date unchanged.
        if(result.success)
            Save(curDate, result.dayNumb);
    }

    private bool HasSavedDate()
    {
        return PlayerPrefs.HasKey(prefsKeyDate);
    }

    private DateTime LoadDate(DateTime curDate)
    {
        if(!PlayerPrefs.HasKey(prefsKeyDate))
            PlayerPrefs.SetString(prefsKeyDate, curDate.ToString());

        // Written and read with ToString and Parse in the current culture.
        return DateTime.Parse(PlayerPrefs.GetString(prefsKeyDate));
    }

    private int LoadDayNumb()
    {
        if(!PlayerPrefs.HasKey(prefsKeyDayNumb))
            PlayerPrefs.SetInt(prefsKeyDayNumb, 0);

        return PlayerPrefs.GetInt(prefsKeyDayNumb);
    }

    private void Save(DateTime curDate, int curDayNumb)
    {
        PlayerPrefs.SetString(prefsKeyDate, curDate.ToString());
        PlayerPrefs.SetInt(prefsKeyDayNumb, curDayNumb);
    }

    private void Log(string line)
    {
        if (isDebug)
            Debug.Log(line);
    }

    /// <summary>
    /// Deleting both keys makes the next check grant day 1.
    /// </summary>
    [ContextMenu("Clean up date keys")]
    public void Reset()
    {
        PlayerPrefs.DeleteKey(prefsKeyDate);
        PlayerPrefs.DeleteKey(prefsKeyDayNumb);
    }
}
