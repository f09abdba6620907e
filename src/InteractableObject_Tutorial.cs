/*
 * Shows a one-time tutorial line when the player first enters this trigger. Use is remembered
 * under prefKey, so after a reload the line does not repeat.
 */
using UnityEngine;

public class InteractableObject_Tutorial : MonoBehaviour
{
    public string prefKey;
    public string roboSpeechCode;
    private bool isUsed;



    private void Awake()
    {
        Initialize();
    }
    private void Initialize()
    {
        // Loads the saved state. Before the key is saved, the object counts as unused.
        isUsed = Loader.LoadBool(prefKey, false);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (CanShow(other))
        {
            ShowSpeech();
            // The speech is shown before the key is saved. ShowSpeech already marks the object
            // used for this session.
            RememberTutorialComplete();
        }
    }
    private bool CanShow(Collider collider)
    {
        return !isUsed && IsItPlayer(collider);
    }
    private bool IsItPlayer(Collider collider)
    {
        return collider.CompareTag("Player");
    }
    private void ShowSpeech()
    {
        RoboTraderSpeaker.instance.SayDuration(roboSpeechCode);
        isUsed = true;
    }
    private void RememberTutorialComplete()
    {
        PlayerPrefs.SetInt(prefKey, 1);
    }


    /// <summary>
    /// Runs from the Inspector context menu. It deletes the key so the line plays again on the next
    /// load.
    /// </summary>
    [ContextMenu("Reset tutorial info")]
    private void Reset()
    {
        PlayerPrefs.DeleteKey(prefKey);
        Debug.Log("Pref key \"" + prefKey + "\" was deleted");
    }
}
