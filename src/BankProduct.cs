/*
 * One bank popup row showing a shop product's icon, count and price. Initialize must run before
 * SelectItem, which tints the row and reports it to the popup. SetupProductItem must run before
 * the text, price, title or Buy calls, since they all read the stored product.
 */
using UnityEngine;
using UnityEngine.UI;

public class BankProduct : MonoBehaviour {

    [Space(6)]
    public Color selectedColor = Color.gray;

	public Image iconImg;
	public Text countText;
	public Text priceText;
	public Image backgroundImg;

	private ZenroTia.ShopProduct currentProduct;

	private BankPopup bankPopup;

	public void Initialize(BankPopup _bankPopup)
	{
		bankPopup = _bankPopup;
	}

	public void SetupProductItem(ZenroTia.ShopProduct product)
	{
		currentProduct = product;
		SetupTextAndIcon();
		UpdatePrice();
	}

	protected void SetupTextAndIcon()
	{
		iconImg.sprite = currentProduct.icon;
		
		// Requires a ShopProduct_KMF: for any other type the as cast yields null, and reading
		// countOfKMF then throws.
		countText.text = (currentProduct as Quasatec.Shop.ShopProduct_KMF).countOfKMF.ToString();
	}

	protected void UpdatePrice()
	{
		priceText.text = currentProduct.GetPrice();
	}

	public void Buy()
	{
		currentProduct.Purchase();
	}

	public void SelectItem()
	{
		backgroundImg.color = selectedColor;

		bankPopup.SetSelectedItem(this);
	}

	/// <summary>
	/// Only resets the tint; nothing here clears the popup's selection.
	/// </summary>
	public void UnselectItem()
	{
		backgroundImg.color = Color.white;
	}

    public string GetProductTitle(){
        return currentProduct.GetTitle();
	}

    public string GetProductDescription(){
        return currentProduct.GetDescription();
	}

    public void chooseBtnClick()
    {
        SelectItem();
    }
}
