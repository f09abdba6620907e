/// <summary>
/// Lists three ad handling modes: no ads, test mode and work mode, with WithoutADS as the zero
/// default.
/// </summary>
public enum ADSManagerWorkMode
{
    WithoutADS = 0,

    ADS_TestMode,
    ADS_WorkMode,
}
