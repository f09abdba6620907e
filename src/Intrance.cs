/*
 * Raises one UnityEvent when a collider tagged Player enters this trigger and another when it
 * leaves; colliders with any other tag are ignored.
 */
using UnityEngine;
using UnityEngine.Events;

public class Intrance : MonoBehaviour
{
    public UnityEvent OnPlayerEnter;
    public UnityEvent OnPlayerExit;

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
            return;

        OnPlayerEnter.Invoke();
    }

    public void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("Player"))
            return;

        OnPlayerExit.Invoke();
    }
}
