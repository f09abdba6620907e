using UnityEngine;

/// <summary>
/// this is due to the animation needing a script on the object with the animation.
/// needed to avoid sdversely affecting performance to have it on the door parent.
/// </summary>
public class DoorAnimationReceiver : MonoBehaviour
{
    public Door myDoor;

    public void finishedOpening()
    {
        myDoor.finishedOpening();
    }

    public void startedClosing()
    {
        myDoor.startedClosing();
    }
}
