/// <summary>
/// Plain event hub for turret animation moments: NotifyAboutWakeUp and NotifyAboutShooted raise
/// their events, and do nothing when nobody has subscribed.
/// </summary>
public class TurretAnimatorEvents 
{
    public delegate void TurretWokeUp();

    public event TurretWokeUp OnTurretWokeUp;

    public delegate void TurretShooted();

    public event TurretShooted OnTurretShooted;

    public void NotifyAboutWakeUp()
    {
        if(OnTurretWokeUp != null)
        {
            OnTurretWokeUp();
        }
    }

    public void NotifyAboutShooted()
    {
        if(OnTurretShooted != null)
        {
            OnTurretShooted();
        }
    }
}
