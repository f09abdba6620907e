using UnityEngine;

public class SlytherinState_Showing : SlytherinState
{
    /// <summary>
    /// Override this to add some custom actions after playing teh SlytherinState. Use base.PlayState() to add animations and other stuff.
    /// It will be called automatically by the state machine immediately after enabing the state
    /// </summary>
    public override void PlayState()
    {
        animController.Appear();
    }

    /// <summary>
    /// Override this to add some custom actions after stoping the SlytherinState. Use base.StopState() to add animations and other stuff.
    /// It will be called automatically by the state machine right after disabing the state
    /// </summary>
    protected override void StopState()
    {
    }

    public override void AnimTriggered()
    {
        slytherin.SetShootingState();
    }
}
