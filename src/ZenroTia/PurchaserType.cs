/*
 * Which in-app purchaser InAppPurchaserFactory builds. The factory ignores it and the code names
 * no member.
 */
namespace ZenroTia
{
    public enum PurchaserType
    {
    }
}
