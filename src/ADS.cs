/*
 * Stands in for the ad network (the project's ad service, no network behind it): no video is
 * ever shown; ShowRewardedVideo ends one frame later with OnRewardedVideoResult(false).
 */
using System;
using System.Collections;
using UnityEngine;

public class ADS : MonoBehaviour
{
    public static ADS instance;

    public static event Action<bool> OnRewardedVideoResult;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The result comes on the next frame, as a network's would, so callers finish their own
    /// work (closing a popup) before their handler runs.
    /// </summary>
    public void ShowRewardedVideo()
    {
        StartCoroutine(NoVideo());
    }

    private IEnumerator NoVideo()
    {
        yield return null;

        Debug.Log("ADS: no ad network, the rewarded video was not shown.");
        if (OnRewardedVideoResult != null)
            OnRewardedVideoResult(false);
    }
}
