/*
 * Opens the bank shop popup only after InAppPurchaser is initialized; before that activation does
 * nothing.
 */
using ZenroTia;
using Quasatec.UI;

namespace Quasatec
{
    public class BankMachine : ActivatedItem 
    {
    	public override void Activate ()
    	{
            if (InAppPurchaser.isInitialized) {
                base.Activate ();
                UIHome.instance.ShowPopupShop (PopupShopCategory.Bank);
            }
        }
    }
}
