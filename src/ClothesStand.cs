/*
 * On activation, takes the clothes products from the shop, fills the product-choice popup with
 * them and shows it, passing the inherited myself reference.
 */
using UnityEngine;
using ZenroTia;

public class ClothesStand : Quasatec.ActivatedItemPaused
{
    public override void Activate()
    {
        base.Activate();

        Debug.Log("Open clothes inventory");
        ShopProduct[] products = ZenroTia.ShopBase.instance.GetProductsListOfCategory(ProductCategory.Clothes).products;
        ChooseProductPopUp.instance.FiilInformation(products, myself);
        ChooseProductPopUp.instance.Show();
    }
}
