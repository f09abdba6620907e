/*
 * Makes the trader speak a random phrase at intervals. The first attempt comes 5 seconds after
 * enabling, and later ones follow a random cooldown, 15 to 25 seconds by default. An attempt is
 * skipped while the speaker is still talking.
 */
using System.Collections;
using UnityEngine;

public class RoboTraderSpeakAI : MonoBehaviour
{
    [Space(6)]
    public float minCooldownPeriod = 15f;
    public float maxCooldownPeriod = 25f;

    public string[] phrases;

    private RoboTraderSpeaker speaker;

    private const float FIRST_TIME = 5f;

    private void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        speaker = GetComponent<RoboTraderSpeaker>();
    }

    private void OnEnable()
    {
        StartCoroutine("SpeakingWorkAsync");
    }

    private IEnumerator SpeakingWorkAsync()
    {
        float nextTime = FIRST_TIME;
        while (true)
        {
            yield return new WaitForSeconds(nextTime);
            TryToTalkRandomPhrase();
            nextTime = Random.Range(minCooldownPeriod, maxCooldownPeriod);
        }
    }

    private void TryToTalkRandomPhrase()
    {
        if(!speaker.isSpeaking)
        {
            string phrase = GetRandomPhrase();
            speaker.SayDuration(phrase);
        }
    }

    private string GetRandomPhrase()
    {
        // phrases must not be empty: Random.Range(0, 0) returns 0, and indexing an empty array
        // then throws.
        int id = Random.Range(0, phrases.Length);
        return phrases[id];
    }

    private void OnDisable()
    {
        // Stopping the loop means re-enabling restarts it from the 5 second first wait.
        StopAllCoroutines();
    }
}
