/*
 * On each Show, the hero category panel clears its rows and shows only the empty placeholder.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenroTia;

namespace Quasatec.UI
{
    public class PopupShop_CategoryPanelHeroes : PopupShop_CategoryPanel
    {
        public override void Show()
        {
            base.Show();
            Clean();
            CreateEmptyPlain();
        }

    }
}
