/*
 * Shows the trader's speech bubble with localized text. It shows it either until it is hidden or
 * for a set time. SayDuration restarts the timer when new speech arrives, so only the latest line
 * closes the bubble. isSpeaking is true only while that timer runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenroTia;

public class RoboTraderSpeaker : MonoBehaviour
{
    public static RoboTraderSpeaker instance;
    public GameObject bubleCloud;
    public Text bubleCloudTextField;

    public float duration = 5f;


    private Canvas roboCanvas;


    public bool isSpeaking
    { get; private set; }



    private void Awake()
    {
        CreateSingleton();
        Initialize();
    }
    private void CreateSingleton()
    {
        instance = this;
    }
    private void Initialize()
    {
        roboCanvas = bubleCloudTextField.gameObject.GetComponentInParent<Canvas>();
    }
    private void OnEnable()
    {
        // Disabling the object ends the timer coroutine; a line still showing gets its timer again.
        if (isSpeaking)
        {
            StartCooldown();
        }
    }

    /// <summary>
    /// Takes a localization key, not display text. The bubble stays open until DeactivateCloud
    /// runs.
    /// </summary>
    public void Say(string text)
    {
        ActivateCloud();
        bubleCloudTextField.text = LocalizationDictionary.GetWords(text);
    }
    private void ActivateCloud()
    {
        bubleCloud.SetActive(true);
    }

    public void SayDuration(string text)
    {
        // Any running timer is stopped first, so the new line gets its full duration.
        if (isSpeaking)
        {
            StopCooldown();
        }
        Say(text);
        StartCooldown();
    }
    private void StartCooldown()
    {
        isSpeaking = true;
        // The coroutine is started by name because Unity's StopCoroutine with a string only stops
        // coroutines started that way.
        StartCoroutine("SpeechCooldown");
    }
    private IEnumerator SpeechCooldown()
    {
        yield return new WaitForSeconds(duration);
        StopCooldown();
    }
    private void StopCooldown()
    {
        StopCoroutine("SpeechCooldown");
        isSpeaking = false;
        DeactivateCloud();
    }

    public void DeactivateCloud()
    {
        bubleCloud.SetActive(false);
    }
}
