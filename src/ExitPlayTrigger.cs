/*
 * On activation, runs the base behavior, then shows the level scheme popup and reports analytics.
 */
using Quasatec;
using ZenroTia;

public class ExitPlayTrigger : ActivatedItem
{
    public override void Activate()
    {
        base.Activate();
        LevelSchemePopup.instance.Show();

        // Reporting is skipped while analytics is uninitialized.
        if (Analitycs.isInitialized)
            Analitycs.instance.RegisterFirstExitDoor();
    }
}
