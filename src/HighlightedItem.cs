/*
 * Raises plain C# events when a Player-tagged collider enters or leaves this trigger, so several
 * listeners can react to one zone, such as the trader's movement and its animation.
 */
using UnityEngine;

public class HighlightedItem : MonoBehaviour
{
    public delegate void TriggerZoneEntered();
    public event TriggerZoneEntered OnTriggerZoneEntered;

    public delegate void TriggerZoneExited();
    public event TriggerZoneExited OnTriggerZoneExited;

    protected void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
            return;

        // The null check lets the trigger fire harmlessly when nothing is subscribed.
        if (OnTriggerZoneEntered != null)
            OnTriggerZoneEntered();
    }

    protected void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("Player"))
            return;

        if (OnTriggerZoneExited != null)
            OnTriggerZoneExited();
    }
}
