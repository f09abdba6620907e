/*
 * Relays animation events to code: ShotEvent makes the brain fire its bullet, and DeathEvent swaps
 * in the death animator.
 */
using UnityEngine;

public class AngryBrainAnimTrigger : MonoBehaviour
{
    public AngryBrain baseController;
    public AngryBrainAnimControl animControl;

    public void ShotEvent()
    {
        baseController.Shot();
    }

    public void DeathEvent()
    {
        animControl.PlayDeathProceed();
    }
}
