/*
 * UI entry for one shop item. SetupProductItem shows the item for purchase with its price and the
 * icon of its payment currency. SetupRentableProductItem shows it for rent with its rent price and
 * always the KMF icon. The canRent flag set by these calls decides whether Buy rents or buys
 * through the shop popup. Selecting darkens the background and registers the entry with the popup
 * given to Initialize.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopProduct : MonoBehaviour
{
	protected ScrOb_ShopItem currentProduct;
	public Image iconImage;
	[Space(6f)]
	public Image baseBackground;
	public Text prodPriceText;
	[Space(6f)]
	public GameObject iconNK;
	public GameObject iconKMF;
	public GameObject rentInfoBlock;
	protected ShopPopUp shopPopUp;

	protected Color defColor = Color.white;
	/// <summary>
	/// Dark translucent tint marks the selected entry. UnselectItem restores white.
	/// </summary>
	protected Color selectedColor = new Color(0.3f, 0.3f, 0.3f, 0.5f);

	private bool canRent = false;

	#region INIT:
	/// <summary>
	/// Must run before SelectItem, which uses shopPopUp.
	/// </summary>
	public void Initialize(ShopPopUp _shopPopup)
	{
		this.shopPopUp = _shopPopup;
	}

	/// <summary>
	/// Does nothing in this class.
	/// </summary>
	public virtual void Initialize(BankPopup _bankPopup)
	{
		
	}
	#endregion

	public virtual void SetupProductItem(ScrOb_ShopItem product)
	{
		this.currentProduct = product;

		SetupTextAndIcon();
		SetRentable(false);
		SetPrice(currentProduct.GetPrice());
		ActivatePaymentIcon();
	}

	protected virtual void SetupTextAndIcon()
	{	
		iconImage.sprite = currentProduct.icon;	
	}

	protected void SetRentable (bool state)
	{	
		this.canRent = state;
		this.rentInfoBlock.SetActive(state);
	}

	protected void SetPrice(string price)
	{
		prodPriceText.text = price;
	}

	protected virtual void ActivatePaymentIcon ()
	{
		// Any payment type other than NK shows the KMF icon.
		if (IsNKPaymentType(currentProduct.paymentType))
		{
			ActivateIconNK();
		}
		else
		{
			ActivateIconKMF();
		}
	}

	protected bool IsNKPaymentType(PaymentType paymentType)
	{
		return paymentType == PaymentType.NK;
	}

	protected bool IsKMFPaymentType(PaymentType paymentType)
	{
		return paymentType == PaymentType.KMF;
	}

	protected void ActivateIconNK ()
	{
		iconKMF.SetActive(false);
		iconNK.SetActive(true);
	}

	protected void ActivateIconKMF ()
	{
		iconKMF.SetActive(true);
		iconNK.SetActive(false);
	}

	// Rent section:
	public void SetupRentableProductItem (ScrOb_ShopItem product)
	{
		this.currentProduct = product;

		SetupTextAndIcon();
		SetRentable(true);
		SetPrice(currentProduct.rentPrice.ToString());
		ActivateIconKMF ();
	}

	public void chooseBtnClick()
	{
		SelectItem();
	}

	public virtual void Buy()
    {
		if (this.canRent) 
		{
			// Goes through ShopPopUp.instance, not the shopPopUp field set in Initialize.
			ShopPopUp.instance.RentProduct(currentProduct);
		}
		else
		{
			ShopPopUp.instance.BuyProduct(currentProduct);
		}
    }

	public virtual void SelectItem()
	{
		shopPopUp.SetSelectedItem(this);
		// Only this entry's background changes here.
		this.baseBackground.color = selectedColor;
	}

	public void UnselectItem()
	{
		this.baseBackground.color = defColor;
	}

	public string GetProductTitle()
	{
		return currentProduct.GetTitle();
	}

	public string GetProductDescription ()
	{
		return currentProduct.GetDescription();
	}
}
