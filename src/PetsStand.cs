/*
 * Activation runs the base behaviour and then only logs a message.
 */
using Quasatec;
using UnityEngine;

public class PetsStand : ActivatedItem
{
    public override void Activate()
    {
        base.Activate();
        Debug.Log("Open pets inventory");
    }

}
