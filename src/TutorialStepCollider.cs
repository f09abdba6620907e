/*
 * A one-shot trigger that advances the tutorial speech by one step the first time the player
 * enters it, then removes itself.
 */
using UnityEngine;

public class TutorialStepCollider : MonoBehaviour
{
    private bool isUsed;


    private void OnTriggerEnter(Collider other)
    {
        if(!isUsed && IsItPlayer(other))
        {
            // Setting the flag before Destroy blocks a second trigger in the same frame, because
            // destruction is deferred.
            isUsed = true;
            TutorialLore.instance.NextSpeech();
            Destroy(this.gameObject);
        }
    }
    private bool IsItPlayer(Collider collider)
    {
        return collider.CompareTag("Player");
    }
}
