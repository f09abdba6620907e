/*
 * Category button that asks the shop pop-up to list products of its configured category.
 */
using UnityEngine;
using ZenroTia;

public class ShopCategory : MonoBehaviour {

	public ProductCategory category;

	public void chooseBtnClick()
	{
		ShopPopUp.instance.chooseCategory(category);
	}
}
