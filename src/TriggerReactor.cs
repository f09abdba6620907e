/*
 * Invokes Inspector-assigned UnityEvents when a Player-tagged collider enters or leaves this
 * trigger. It is the UnityEvent counterpart of HighlightedItem's code-only events.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerReactor : MonoBehaviour
{
    public UnityEvent OnPlayerEnter;
    public UnityEvent OnPlayerExit;

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
            return;

        if (OnPlayerEnter != null)
            OnPlayerEnter.Invoke();
    }

    private void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("Player"))
            return;

        if (OnPlayerExit != null)
            OnPlayerExit.Invoke();
    }
}
