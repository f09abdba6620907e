/*
 * Activation opens the home shop popup on its Actions category. Awake stores this object in the
 * static inst, where the last trader to wake overwrites earlier ones, and caches its RoboTrader.
 */
using Quasatec;
using Quasatec.UI;

public class Trader : ActivatedItem
{
    public static Trader inst;
    private RoboTrader roboTrader;

    private void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        inst = this;
        roboTrader = GetComponent<RoboTrader>();
    }

    public override void Activate()
    {
        base.Activate();
        UIHome.instance.ShowPopupShop(PopupShopCategory.Actions);
    }
}
