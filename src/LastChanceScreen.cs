/*
 * Countdown overlay for the last chance revive. Show activates the base object and starts a
 * coroutine that drains a circular fill over duration seconds. When the fill is empty, the
 * coroutine raises a static completion event and hides. Hide also stops the coroutine, so hiding
 * early means the event is not raised.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LastChanceScreen : UiScreen
{
    public delegate void LastChanceTimerComplete();

    public float duration = 5f;

    public static LastChanceScreen instance;

    public GameObject baseObject;
    public Image timerCircle;

    public static bool isInitialized
    {
        get
        {
            return instance != null;
        }
    }

    public static event LastChanceTimerComplete OnLastChanceTimerComplete;

    private void Awake()
    {
        CreateSingleton();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    [ContextMenu("Show")]
    public override void Show()
    {
        baseObject.SetActive(true);
        StartTimer();
    }

    private void StartTimer()
    {
        StartCoroutine("TimerAsync");
    }

    IEnumerator TimerAsync()
    {
        float timer = 0;

        // timer rises from 0 to 1 by deltaTime divided by duration; with duration 5 at 60 fps each
        // frame adds about 0.0033, so it takes about 300 frames.
        while(timer < 1)
        {
            yield return null;

            // The fill is set before the step is added, so it trails by one frame; it is forced to
            // 0 after the loop.
            timerCircle.fillAmount = Mathf.Lerp(1, 0, timer);
            float step = Time.deltaTime / duration;
            timer += step;
        }

        timerCircle.fillAmount = 0;

        NotifyAboutCompletingTimer();
        Hide();
    }

    private void NotifyAboutCompletingTimer()
    {
        if (OnLastChanceTimerComplete != null)
        {
            OnLastChanceTimerComplete();
        }
    }

    public override void Hide()
    {
        // Replaces the base Hide and calls doneOut directly before stopping the timer.
        doneOut();
        Stop();
    }

    private void Stop()
    {
        // Stopping by name works only because the coroutine was started with the same string.
        StopCoroutine("TimerAsync");
    }
}
