/*
 * Base for components that poll on a fixed period. After a subclass calls StartObserve, a
 * coroutine runs ObserveHandled and then raises OnObserverHandle every observePeriod seconds until
 * StopObserve stops it by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class AsyncObserver : MonoBehaviour
{
    public float observePeriod = 0.2f;

    //  / * Public methods * /

    public delegate void AsyncObserverHandler();

    public event AsyncObserverHandler OnObserverHandle;

    protected void StartObserve()
    {
        StartCoroutine("ObserveAsync");
    }

    protected void StopObserve()
    {
        StopCoroutine("ObserveAsync");
    }

    //  / * Executive methods * /

    private IEnumerator ObserveAsync()
    {
        // The wait object is built once, so a change to observePeriod applies only from the next
        // StartObserve.
        WaitForSeconds time = new WaitForSeconds(observePeriod);

        while (true)
        {
            ObserveHandled();
            NotifyAboutObserveHandled();

            yield return time;
        }
    }

    protected abstract void ObserveHandled();

    private void NotifyAboutObserveHandled()
    {
        if (OnObserverHandle != null)
        {
            OnObserverHandle();
        }
    }
}
