/*
 * Gates a TV ad behind a cooldown that persists across sessions. Activating the TV stores the
 * current Unix time in PlayerPrefs and starts an adsTimer-second countdown. On Start, the stored
 * time is compared with the current time: the ad activates at once if the cooldown has passed, and
 * otherwise it is deactivated while the remaining time counts down. The countdown coroutine ticks
 * once per second and then activates the ad.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(TV))]
public class TVTimer : MonoBehaviour
{
    public float adsTimer = 600f; // Seconds

    [Space(10)]
    public bool isDebug;

    private string prefsKey = "TV_TIME_STARTED";
    private TV tv = null;

    private WaitForSeconds oneSec = new WaitForSeconds(1f);
    private float timeLeft;

    private void Start()
    {
        ActivateStuff();
    }

    private void ActivateStuff()
    {
        tv = GetComponent<TV>();
        tv.OnActivatedTV += OnActivatedTV;
        Load();
    }

    private void OnDestroy()
    {
        if (tv != null)
            tv.OnActivatedTV -= OnActivatedTV;
    }

    private void OnActivatedTV()
    {
        StartTimer();
        PlayerPrefs.SetString(prefsKey, GetUnixTime().ToString());
    }

    private void Load()
    {
        if (!PlayerPrefs.HasKey(prefsKey))
        {
            // A stored 0 gives an elapsed time far beyond adsTimer, so on the first run the ad
            // starts available.
            PlayerPrefs.SetString(prefsKey, "0");
        }

        double savedTime = System.Convert.ToDouble(PlayerPrefs.GetString(prefsKey));
        double currentTime = GetUnixTime();
        double offsetTime = currentTime - savedTime;

        if (offsetTime >= adsTimer)
        {
            tv.ActivateAD();
        }
        else
        {
            // Example: a stored time of 1000, a current time of 1250 and an adsTimer of 600 give
            // an offset of 250 and 350 seconds left.
            double leftTime = adsTimer - offsetTime;
            tv.DeactivateAD();
            StartTimer(leftTime);
        }
    }

    public void StartTimer()
    {
        StartTimer(adsTimer);
    }

    public void StartTimer(double time)
    {
        timeLeft = (float)time;
        StartCoroutine("TimerAsync");
    }

    private IEnumerator TimerAsync()
    {
        Log("Start tv timer: " + timeLeft);

        float timer = timeLeft;
        while (timer > 0)
        {
            yield return oneSec;
            timer -= 1f;

            // This logs only when the remaining count lands exactly on a multiple of 5, which
            // requires a whole-number start.
            if (timer % 5f == 0)
                Log("TV time left: " + timer);
        }

        tv.ActivateAD();
    }

    private double GetUnixTime()
    {
        System.DateTime utcTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        return (int)(System.DateTime.UtcNow - utcTime).TotalSeconds;
    }

    private void Log(string line)
    {
        if(isDebug)
            Debug.Log(line);
    }


    [ContextMenu("Delete keys")]
    private void Reset()
    {
        PlayerPrefs.DeleteKey(prefsKey);
        Log($"Key \"{prefsKey}\" deleted.");
    }
}
