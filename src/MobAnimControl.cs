/*
 * Base animation controller: the Play methods are empty hooks for subclasses, and TurnLeft and
 * TurnRight flip the object by setting its local Y rotation to 180 or 0 degrees. Overrides of
 * Awake must call base.Awake, or the cached transform stays null and turning throws.
 */
using UnityEngine;
using UnityEngine.Events;

public class MobAnimControl : MonoBehaviour
{
    Vector3 rightRot = new Vector3(0,0,0);
    Vector3 leftRot = new Vector3(0, 180f, 0);

    private Transform myTransforml;

    public virtual void Awake()
    {
        myTransforml = transform;
    }

    public virtual void PlayIdle()
    {

    }

    public virtual void PlayWalk()
    {
       
    }

    public virtual void PlayAttack()
    {

    }

    public virtual void PlayDeath()
    {

    }

    public virtual void PlayRebirth()
    {

    }

    public virtual void PlayHit()
    {

    }

    public virtual void TurnLeft()
    {
        myTransforml.localEulerAngles = leftRot;
    }

    public virtual void TurnRight()
    {
        myTransforml.localEulerAngles = rightRot;
    }
}
