/*
 * Trigger volume that freezes the chosen camera axes while a Player-tagged collider is inside and
 * releases both axes when it leaves.
 */
using UnityEngine;

public class CameraStopZone : MonoBehaviour
{
    public bool freezeX;
    public bool freezeZ;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            CameraFollow.instance.Freeze(freezeX, freezeZ);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            CameraFollow.instance.Freeze(false, false);
        }
    }
}
