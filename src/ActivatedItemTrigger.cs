/*
 * Relays the player's activate input to the ActivatedItem on this object or a parent while the
 * player stands in this trigger. Entering marks the activating zone and subscribes Activate to the
 * click event, and exiting undoes both.
 */
using Quasatec;
using UnityEngine;

public class ActivatedItemTrigger : MonoBehaviour
{
    private Quasatec.ActivatedItem item;

    private void Awake()
    {
        // Searches this object and then its parents, so the trigger collider can sit on a child of
        // the item.
        item = GetComponentInParent<ActivatedItem>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
            return;

        InputControl.instance.SetActivatingZone(true, this);
        InputControl.instance.OnActivateClick += Activate;
    }

    private void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("Player"))
            return;

        InputControl.instance.SetActivatingZone(false, this);
        InputControl.instance.OnActivateClick -= Activate;
    }

    private void Activate()
    {
        item.Activate();
    }
}
