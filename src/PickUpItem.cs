using UnityEngine;

/// <summary>
/// Class which controls item picking and processing. It's base class which can be implemented for different items.
/// Example: PowerUps, weapons, coins and so on.
/// </summary>
public class PickUpItem : MonoBehaviour {

    public GameObject baseGO;
    public AudioClip pickUpSFX;

    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
            PickUp();
    }

    public virtual void PickUp()
    {
        baseGO.SetActive(false);
        if (pickUpSFX != null)
        {
            SFXManager.PlaySFX(pickUpSFX);
        }
    }
}
