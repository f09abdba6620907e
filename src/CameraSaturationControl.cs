/*
 * Single-instance helper that fades the camera's colour-correction saturation to 0 or back to 1
 * over configurable durations. Fade and Unfade cancel any running transition and start one that
 * lerps from the current saturation, so reversing midway continues from there. Enabling the
 * component resets saturation to full.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UnitySampleAssets.ImageEffects.ColorCorrectionCurves))]
public class CameraSaturationControl : MonoBehaviour
{
    public static CameraSaturationControl instance;

    private UnitySampleAssets.ImageEffects.ColorCorrectionCurves curves;

    public float fadeDuration = 1;
    public float unfadeDuration = 1;

    private void Awake()
    {
        if(instance != null)
        {
            Destroy(this);
            return;
        }

        instance = this ;
        curves = GetComponent<UnitySampleAssets.ImageEffects.ColorCorrectionCurves>();
    }

    private void OnEnable()
    {
        curves.saturation = 1f;
    }

    public void Fade()
    {
        StopAllCoroutines();
        StartCoroutine("WorkAsync", 0);
    }

    public void Unfade()
    {
        StopAllCoroutines();
        StartCoroutine("WorkAsync", 1);
    }

    private IEnumerator WorkAsync(float targetSaturation)
    {
        //calc time
        float time = 0;
        float startSaturation = curves.saturation;

        while(time < 1f)
        {
            // Progress per frame is deltaTime over the duration for the chosen direction; duration
            // 2 at 60 fps adds about 0.0083, about 120 frames before the final snap.
            float change = Time.deltaTime / (targetSaturation == 0 ? fadeDuration : unfadeDuration);

            curves.saturation = Mathf.Lerp(startSaturation, targetSaturation, time);
            time += change;

            yield return null;
        }

        curves.saturation = targetSaturation;
    }
}
