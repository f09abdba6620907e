/*
 * Returns a new StandartPurchaser whatever PurchaserType is passed.
 */
namespace ZenroTia
{
    public class InAppPurchaserFactory
    {
	    public static InAppPurchaserBehavior CreatePurchaserBehavior(PurchaserType type)
	    {
		    return new StandartPurchaser();
	    }
    }
}
