/*
 * Activation plays the sound, notifies listeners and opens the shop popup at its actions category.
 */
using UnityEngine;
using Quasatec.UI;

namespace Quasatec
{
    public class VendingMachine : ActivatedItem
    {
        public override void Activate ()
        {
            base.Activate ();
            UIHome.instance.ShowPopupShop (PopupShopCategory.Actions);
        }
    }
}
