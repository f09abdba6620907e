/*
 * Which analytics back end Analitycs creates.
 */
namespace ZenroTia
{
    public enum AnalyticsType
    {
        UNITY_ANALYTICS = 0
    }
}
