using UnityEngine;

/// <summary>
/// this is due to the object being a child of the main door trigger object.
/// needed to avoid sdversely affecting performance to have it on the door parent so the contact trigger is a child.
/// </summary>
public class PlayerContact : MonoBehaviour
{
    public event System.Action<Control> playerContactedEvent;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Control pl = other.transform.parent.GetComponent<Control>();
            if (playerContactedEvent != null)
                playerContactedEvent(pl);
        }
    }
}
