using UnityEngine;

public class SlytherinState_Walking : SlytherinState
{
    //Slytherin will walk from one wall before walkTime will come and then will do shots 
    public float walkTime = 3f;

    private float walkingSpeed = 1f;
    private float walkingTimer;

    //On the Initialize class (for example, to find its components)
    protected override void Initialize()
    {
        walkingSpeed = slytherin.speed;
    }

    private void Reset()
    {
        walkingTimer = 0f;
    }

    /// <summary>
    /// Override this to add some custom actions after enabing the SlytherinState. Use base.PlayState() to add animations and other stuff.
    /// It will be called automatically by the state machine immediately after enabing the state
    /// </summary>
    public override void PlayState()
    {
        Reset();
    }

    /// <summary>
    /// Override this to add some custom actions after disabing the SlytherinState. Use base.StopState() to add animations and other stuff.
    /// It will be called automatically by the state machine immediately after disabing the state
    /// </summary>
    protected override void StopState()
    {
        //Slytherin will walk only if she in this state
        if (isInitialized)
            animController.Stop();
    }

    private void Update()
    {
        //I continue check the timer
        if (CheckTimeIsNotOver())
        {            
            Vector3 direction = slytherin.GetDirectionNormalized();

            if (WallInFront(direction))
            {
                slytherin.SetShootingState();
            }
            else
            {
                Walking(direction);
                Rotate(direction);
            }
        }
    }

    private void Walking(Vector3 direction)
    {
        rb.position += direction * walkingSpeed * Time.deltaTime;
        animController.Walk();
    }

    private bool CheckTimeIsNotOver()
    {        
        walkingTimer += Time.deltaTime;
        if (walkingTimer >= walkTime)
        {
            slytherin.SetShootingState();
            return false;
        }        
        return true;
    }

    /// <summary>
    /// Checks whether there is a wall in the path of the Slytherin
    /// </summary>
    private bool WallInFront(Vector3 direction)
    {
        return Physics.Raycast(rb.position, direction, 1f, slytherin.wallMask.value);
    }
}
