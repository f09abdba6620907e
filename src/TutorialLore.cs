/*
 * Runs the level's tutorial script. The exit stays hidden until every listed enemy is dead. The
 * trader speaks step 0 once localization is ready, moves on 2 seconds later, and then advances
 * each time NextSpeech is called, for example by step colliders. currentSpeechIndex is the shared
 * position in roboSpeechStep.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialLore : MonoBehaviour
{
    public static TutorialLore instance;
    public string[] roboSpeechStep;
    public Enemy[] enemies;
    public ExitRoom exitRoom;


    private int currentSpeechIndex;



    private void Awake()
    {
        CreateSingleton();
        Initialize();
        SignOnLocalizatorInitializeEvent();
    }
    private void CreateSingleton()
    {
        instance = this;
    }
    private void Initialize()
    {
        currentSpeechIndex = 0;
        // The exit is hidden here and shown only by ObserveEnemies.
        exitRoom.gameObject.SetActive(false);
    }

    private void Start()
    {
        StartCoroutine("ObserveEnemies");
    }
    /// <summary>
    /// Polls every 0.2 s. It stops at the first living enemy in each pass. With an empty array, the
    /// exit still appears after one 0.2 s wait.
    /// </summary>
    private IEnumerator ObserveEnemies()
    {
        bool allEnemyAreDead = false;
        while (!allEnemyAreDead)
        {
            allEnemyAreDead = true;
            foreach(Enemy enemy in enemies)
            {
                if(enemy.isAlive)
                {
                    allEnemyAreDead = false;
                    break;
                }
            }
            yield return new WaitForSeconds(0.2f);
        }

        exitRoom.gameObject.SetActive(true);
    }

    private void SignOnLocalizatorInitializeEvent()
    {
        LocalizationDictionary.OnLocalizatorInitialized += StartDelay;
    }
    /// <summary>
    /// Unsubscribes before speaking, so a repeated localization event cannot restart the script.
    /// </summary>
    private void StartDelay()
    {
        UnsignOnLocalizatorInitializeEvent();
        SayCurrentSpeechStep();
        Invoke("SayMainSpeechDelay", 2f);
    }
    private void UnsignOnLocalizatorInitializeEvent()
    {
        LocalizationDictionary.OnLocalizatorInitialized -= StartDelay;
    }
    private void SayCurrentSpeechStep()
    {
        RoboTraderSpeaker.instance.Say(roboSpeechStep[currentSpeechIndex]);
    }
    private void SayMainSpeechDelay()
    {
        NextSpeech();
    }

    public void NextSpeech()
    {
        currentSpeechIndex++;
        if(SpeechesIsOver())
        {
            RoboTraderSpeaker.instance.DeactivateCloud();
            return;
        }
        SayCurrentSpeechStep();
    }
    private bool SpeechesIsOver()
    {
        return currentSpeechIndex >= roboSpeechStep.Length;
    }
}
